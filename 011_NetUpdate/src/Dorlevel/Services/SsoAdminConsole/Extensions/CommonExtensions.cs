/*
 * Walks an exception and its InnerException chain and returns true when any link is a WCF
 * CommunicationException or subtype; otherwise, including for null, it returns false.
 */
using System;
using System.ServiceModel;

namespace Dorlevel.Services.SsoAdminConsole.Extensions
{
    public static class CommonExtensions
    {
        public static bool IsCommunicationException(this Exception e)
        {
            for (Exception ex = e; ex != null; ex = ex.InnerException)
            {
                if (ex is CommunicationException)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
