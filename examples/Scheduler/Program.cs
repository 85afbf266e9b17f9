/*
 * The plan file becomes ScheduleData, and the name=value arguments become selections in a
 * ScheduleOptionList. After ExecuteAlgorithm runs, the results are read back from that same data
 * object and from BaseUtility.ErrorList. Output comes in three passes: placed records, then
 * warnings, then operations that were left unscheduled. The exit code is 2 when there is no plan
 * file and 1 when the algorithm throws.
 */
using System;
using System.Linq;
using Algorithm;
using Dorlevel.Schedule;
using ScheduleDataModel.InMemory;

namespace Scheduler
{
    // Does the host's part for the scheduling algorithm: fills the data model from a plan file,
    // sets the chosen option values, runs AlgorithmImplementation and prints the schedule records
    // and the warnings.
    internal static class Program
    {
        private static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: Scheduler.exe <plan file> [option=value ...]   e.g. SiralamaKriteri=alSPT HazirlikSuresi=E IsBolmePolitikasi=jsSplittingAuto Kaynaklar=E");
                return 2;
            }
            ScheduleData data = PlanReader.ReadFile(args[0]);
            ScheduleOptionList options = new ScheduleOptionList();
            // The name is the text before the first '=' and the value is everything after it, so
            // "Kaynaklar=E" gives Kaynaklar and E. With no '=', IndexOf returns -1, so the name
            // and the value are both the whole argument.
            foreach (string arg in args.Skip(1))
                options.Select(arg.Split('=')[0], arg.Substring(arg.IndexOf('=') + 1));
            AlgorithmImplementation algorithm = new AlgorithmImplementation { ScheduleData = data, ScheduleOptionList = options };
            try
            {
                algorithm.ExecuteAlgorithm();
            }
            catch (Exception ex)
            {
                // Walks the whole inner-exception chain, so the message of the deepest cause is
                // printed as well.
                for (Exception e = ex; e != null; e = e.InnerException)
                    Console.Error.WriteLine(e.Message);
                return 1;
            }
            Console.WriteLine("İşemri\tOperasyon\tMakine\tBaşlangıç\tBitiş\tMiktar\tTip");
            // Flattens jobs, operations and infos into triples, so each row can show the order
            // number and the operation code. Rows are sorted by machine and then by start, so each
            // machine's timeline prints in sequence.
            foreach (var record in data.Jobs.Items.SelectMany(j => j.Operations.Items.SelectMany(o => o.Infos.Items.Select(i => new { j, o, i })))
                .OrderBy(x => x.i.MachineCode).ThenBy(x => x.i.StartDate))
                Console.WriteLine(string.Join("\t", record.j.Order.Number, record.o.Code, record.i.MachineCode,
                    record.i.StartDate.ToString("yyyy-MM-dd HH:mm"), record.i.EndDate.ToString("yyyy-MM-dd HH:mm"),
                    Math.Round(record.i.OperationQuantity, 2), record.i.ScheduleInfoType == ScheduleDataModel.TScheduleInfoType.sitSetupTime ? "hazırlık" : "iş"));
            // Warnings are read after the output table, from the static list.
            foreach (BaseAlgorithmWarnings warning in BaseUtility.ErrorList)
            {
                Console.WriteLine("UYARI: " + warning.Message);
                for (Exception e = warning.InnerException; e != null; e = e.InnerException)
                    Console.WriteLine("  " + e.Message);
            }
            // Lists the operations whose IsScheduled is false, as "order number operation code".
            foreach (var unplaced in data.Jobs.Items.SelectMany(j => j.Operations.Items.Where(o => !o.IsScheduled).Select(o => j.Order.Number + " " + o.Code)))
                Console.WriteLine("Çizelgelenmedi: " + unplaced);
            return 0;
        }
    }
}
