/*
 * Builds and runs scheduling plans for the tests. Plan text is prefixed with Head and read into
 * ScheduleData. "name=value" options become a ScheduleOptionList. The algorithm then runs on that
 * data, and Records filters the schedule records it leaves in the same object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorlevel.Schedule;
using ScheduleDataModel.InMemory;

namespace Scheduler.Tests
{
    // Reads a small plan into the in-memory model and runs AlgorithmImplementation on it as the host does.
    internal static class Plans
    {
        internal const string Head = "plan 2027-01-04T08:00 2027-01-29T16:00\n";

        internal static ScheduleData Run(string plan, params string[] options)
        {
            return Run(PlanReader.Read(Head + plan), options);
        }

        internal static ScheduleData Run(ScheduleData data, params string[] options)
        {
            ScheduleOptionList list = new ScheduleOptionList();
            foreach (string option in options)
                list.Select(option.Split('=')[0], option.Split('=')[1]);
            // The error list is static, so clearing it here makes it show only this run's errors.
            BaseUtility.ErrorList.Clear();
            new Algorithm.AlgorithmImplementation { ScheduleData = data, ScheduleOptionList = list }.ExecuteAlgorithm();
            return data;
        }

        internal static List<JobScheduleInfo> Records(ScheduleData data, string order = null, string op = null)
        {
            // A null order or op matches everything, and the records of all matching jobs are
            // merged in start order.
            return data.Jobs.Items.Where(j => order == null || j.Order.Number == order)
                .SelectMany(j => j.Operations.Items.Where(o => op == null || o.Code == op).SelectMany(o => o.Infos.Items))
                .OrderBy(i => i.StartDate).ToList();
        }

        /// <summary>
        /// Takes the day and time in the form "08T12:00" and completes it with the plan's year and
        /// month.
        /// </summary>
        internal static DateTime D(string s) { return DateTime.Parse("2027-01-" + s); }
    }
}
