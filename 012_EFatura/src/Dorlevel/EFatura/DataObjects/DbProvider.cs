/*
 * Reads and saves the signing-settings rows through a new EImzaRepository per call. An empty
 * computer name selects the rows stored under this machine's name.
 */
using System.Collections.Generic;
using Dorlevel.EFatura.DataObjects.Entity;
using Dorlevel.EFatura.DataObjects.Repository;

namespace Dorlevel.EFatura.DataObjects
{
    /// <summary>
    /// This computer's signing settings on the database BaseRepository.Configure names.
    /// </summary>
    public static class DbProvider
    {
        public static List<TBLEIMZAREG> GetSignatureSettingsByComputer()
        {
            return new EImzaRepository().GetAllByComputer(string.Empty);
        }

        public static void SaveEImzaReg(TBLEIMZAREG entity)
        {
            // The save uses isNew true, so the row is found under its current usage type.
            new EImzaRepository().Save(entity);
        }
    }
}
