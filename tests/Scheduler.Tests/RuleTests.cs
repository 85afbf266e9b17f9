/*
 * Each test reads a plan through Plans, then either runs the whole algorithm with chosen options
 * or builds its classes directly. It checks record times, counts and the static
 * BaseUtility.ErrorList. An ErrorList assertion must come right after the run it checks, because
 * Run clears the list first. Runs that could stall go on a Task that is waited on for 20 seconds,
 * so a hang fails the test instead of blocking the suite.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dorlevel.Schedule;
using ScheduleDataModel;
using ScheduleDataModel.InMemory;
using Xunit;
using static Scheduler.Tests.Plans;
using Job = ScheduleDataModel.InMemory.Job;
using Machine = ScheduleDataModel.InMemory.Machine;
using Operation = ScheduleDataModel.InMemory.Operation;
using ProdResource = ScheduleDataModel.InMemory.ProdResource;

namespace Scheduler.Tests
{
    // The rules the runs rest on: calendar windows, setup time, sort order, resource counts and
    // lifetime, prerequisites and subcontractor dates.
    public class RuleTests
    {
        [Fact]
        public void WorkFollowsCalendarWindowsAcrossBreaksAndWeekends()
        {
            ScheduleData data = Run("machine 1 shift=08:00-12:00,13:00-17:00 days=5\norder A P1 10 2027-01-12T16:00 release=2027-01-08T08:00\nop 10 1:60\n");

            // The 10 units at 60 minutes each need 600 minutes. They fill 08:00-12:00 and
            // 13:00-17:00 on the release day, skip the weekend, and take the last 2 hours up to
            // 10:00.
            Assert.Equal(new[] { D("08T08:00"), D("08T12:00"), D("08T13:00"), D("08T17:00"), D("11T08:00"), D("11T10:00") },
                Records(data, "A").SelectMany(r => new[] { r.StartDate, r.EndDate }));
            // The split records' quantities must still add up to the order's 10, compared to 6
            // decimal places.
            Assert.Equal(10, Records(data, "A").Sum(r => r.OperationQuantity), 6);
        }

        [Fact]
        public void SetupTimeFollowsOptionRulesAndProducts()
        {
            // Only machine 1 exists, so A, B and C run back to back, and rule 1 sets 45 minutes
            // for a change from P1 to P2.
            const string plan = "machine 1 shift=08:00-16:00\norder A P1 2 2027-01-05T12:00\nop 10 1:60 setup=30\n" +
                "order B P2 2 2027-01-06T12:00\nop 10 1:60 setup=30\norder C P2 2 2027-01-07T12:00\nop 10 1:60 setup=30\nrule 1 P1 P2 45\n";

            ScheduleData on = Run(plan, "HazirlikSuresi=E");
            ScheduleData off = Run(plan);

            Func<ScheduleData, string, double> setup = (d, o) => Records(d, o).Where(r => r.ScheduleInfoType == TScheduleInfoType.sitSetupTime).Sum(r => (r.EndDate - r.StartDate).TotalMinutes);
            // With setup on, A pays its own 30 minutes as the first job, B pays the rule's 45 for
            // P1 to P2, and C follows B on the same P2 so it pays none.
            Assert.Equal(new double[] { 30, 45, 0 }, new[] { "A", "B", "C" }.Select(o => setup(on, o)));
            // 08:00 plus 30 + 120 + 45 + 120 + 120 minutes of setup and work gives 15:15.
            Assert.Equal(D("04T15:15"), Records(on, "C").Last().EndDate);
            Assert.Equal(new double[] { 0, 0, 0 }, new[] { "A", "B", "C" }.Select(o => setup(off, o)));
            // Without the option no setup record is made, and the three jobs' 360 minutes end at
            // 14:00.
            Assert.Equal(D("04T14:00"), Records(off, "C").Last().EndDate);
        }

        [Fact]
        public void SortCriterionDecidesTheOrderOnAMachine()
        {
            const string plan = "machine 1 shift=08:00-16:00\norder X P1 4 2027-01-12T16:00 priority=2\nop 10 1:60\n" +
                "order Y P2 2 2027-01-06T16:00 priority=3\nop 10 1:60 setup=30\norder Z P3 1 2027-01-09T16:00 priority=1\nop 10 1:60 setup=60\n";
            // Only sitSchedule records count, so setup records don't add letters, and Distinct
            // folds each order's records into one letter in start order.
            Func<string, string> sequence = sort => string.Concat(Run(plan, "SiralamaKriteri=" + sort, "HazirlikSuresi=E").FindMachine("1").Records
                .Where(r => r.ScheduleInfoType == TScheduleInfoType.sitSchedule).OrderBy(r => r.StartDate).Select(r => r.Owner.Job.Order.Number).Distinct());

            // EDD follows the due dates Y, Z, X and LDD reverses them. SPT and LPT use work time:
            // Z 1×60 = 60, Y 2×60 = 120 and X 4×60 = 240 minutes. The priority sorts use Z 1, X 2,
            // Y 3. MINSETUP and MAXSETUP use setups of X 0, Y 30 and Z 60.
            Assert.Equal("YZX", sequence("alEDD"));
            Assert.Equal("XZY", sequence("alLDD"));
            Assert.Equal("ZYX", sequence("alSPT"));
            Assert.Equal("XYZ", sequence("alLPT"));
            Assert.Equal("ZXY", sequence("alPRODORPRIASC"));
            Assert.Equal("YXZ", sequence("alPRODORPRIDESC"));
            Assert.Equal("XYZ", sequence("alMINSETUP"));
            Assert.Equal("ZYX", sequence("alMAXSETUP"));
        }

        [Fact]
        public void ContinuousWorkPlacedAgainForTheNextJobsSetupKeepsItsFirstPartTime()
        {
            ScheduleData data = Run("machine 1 type=continuous shift=08:00-16:00\nmachine 2 shift=08:00-16:00\norder X P2 30 2027-01-04T16:00 release=2027-01-04T10:00\nop 10 1:60/10\n" +
                "order A P1 5 2027-01-06T16:00\nop 10 2:120/5\nop 20 1:60/10\nrule 1 P1 P2 45\n", "HazirlikSuresi=E", "SiralamaKriteri=alEDD");

            JobScheduleInfo placed = Records(data, "A", "20").Single();
            // The expected length, 60 + 4 × 6 = 84 minutes, is the first part's 60 minutes kept,
            // plus 6 (60/10) minutes for each of A's 4 further units. Single also requires the
            // work to stay one record.
            Assert.Equal(60 + 4 * 6, (placed.EndDate - placed.StartDate).TotalMinutes, 6);
        }

        [Fact]
        public void ResourceCountsLimitParallelWork()
        {
            const string plan = "machine 1 shift=08:00-16:00\nmachine 2 shift=08:00-16:00\nresource K1 count=1\nresource K2 count=2\n" +
                "order A P1 4 2027-01-05T12:00\nop 10 1:30 res=K1*1+K2*1\norder B P2 4 2027-01-06T12:00\nop 10 2:30 res=K1*1\norder C P3 4 2027-01-07T12:00\nop 10 2:30 res=K2*1\n";

            ScheduleData limited = Run(plan, "Kaynaklar=E");
            ScheduleData free = Run(plan);

            // A holds K1 on machine 1 from 08:00 for 4 × 30 = 120 minutes, so B, needing the only
            // K1, waits until 10:00.
            Assert.Equal(D("04T10:00"), Records(limited, "B").First().StartDate);
            // C needs K2, which still has a second unit beside the one A uses, so it starts at
            // once.
            Assert.Equal(D("04T08:00"), Records(limited, "C").First().StartDate);
            // Without the Kaynaklar option the counts are ignored and B starts at 08:00 on machine
            // 2.
            Assert.Equal(D("04T08:00"), Records(free, "B").First().StartDate);
            // A's first usage names K1, the first resource in its res list.
            Assert.Equal("K1", Records(limited, "A").First().Usages.Items.First().ProdResource.ProductionResourceInfo.Code);

            // Back at its own count after a trial count the single K1 has free time again.
            ProdResourceClass k1 = new ProdResourceClass(PlanReader.Read(Head + plan).FindResource("K1"), 1, 0, 1, 1);
            // A count of 2 is more than K1's single unit. The reset must bring back the count of 1
            // so the 08:00 window shows again.
            k1.SetRequiredProdResourceCount(2, false);
            k1.ResetRequiredProdResourceCount();
            Assert.Equal(D("04T08:00"), k1.AvailableTimeList.GetNextAvailableTimeAfterTime(D("04T08:00")).StartTime);
        }

        [Fact]
        public void ResourceCombinationsKeepTheirCountsApart_AndAFailedOperationLeavesNoCombinations()
        {
            ScheduleData data = PlanReader.Read(Head + "machine 1 shift=08:00-16:00\nresource K1 count=2\nresource K2 count=1\n" +
                "order A P1 4 2027-01-05T12:00\nop 10 1:30 res=K1*1+K1*1\n");
            Operation op = data.Jobs.Items[0].Operations.Items[0];
            // Letting K2 also fill the second slot gives the choices K1+K1 and K1+K2, while K1 has
            // 2 units and K2 one.
            op.ResourceSets.Items[0].Pairs.Items[1].Resources.Items.Add(data.FindResource("K2"));
            Dorlevel.Schedule.Job job = new Dorlevel.Schedule.Job(data.Jobs.Items[0]);
            IMachine machine = op.MachineList.GetMachine(0);
            List<BaseOperationProdResourceMachineInfo> candidates = new List<BaseOperationProdResourceMachineInfo>();
            new Algorithm.Machine(data, machine).AddToOperationProdResourceMachineInfosWithProdResources(data, job, job.OperationList[0], machine, candidates, data.StartDate, op.ProdResourceSetList);
            // The same resource chosen twice merges into one item of count 2, while the mixed
            // choice keeps one item per resource.
            Assert.Equal(new[] { "K1*2", "K1*1 K2*1" }, candidates.Select(c => string.Join(" ", c.ProdResourceItems.Select(p => p.ProdResourceCode + "*" + p.RequiredProdResourceCount))));

            // An operation whose second machine can't be read fails, and its work on the first machine is dropped too.
            ScheduleData failed = PlanReader.Read(Head + "machine 1 shift=08:00-16:00\norder A P1 4 2027-01-05T12:00\nop 10 1:30\norder B P2 4 2027-01-06T12:00\nop 10 1:30\n");
            failed.Jobs.Items[0].Operations.Items[0].Machines.Items.Add(null);
            Assert.Empty(Records(Run(failed), "A"));
            // Run changes failed in place, so B's records are read from the same object and show
            // that B was still scheduled.
            Assert.NotEmpty(Records(failed, "B"));
            // Only A's failure reaches the error list.
            Assert.Equal("A", BaseUtility.ErrorList.Single().ProdOrdeNumber);
        }

        [Fact]
        public void WornResourceGetsMaintenanceOrDropsItsWork()
        {
            // Each of the 8 units uses 1 of M1's lifetime of 10, so A alone fits but A and B
            // together need 16.
            const string plan = "machine 1 shift=08:00-16:00\nresource M1 count=1 lifetime=10 maint=60\n" +
                "order A P1 8 2027-01-05T12:00\nop 10 1:10 res=M1*1 use=1\norder B P1 8 2027-01-06T12:00\nop 10 1:10 res=M1*1 use=1\n";

            ScheduleData maintained = Run(plan, "Kaynaklar=E");
            // A runs from 08:00 to 09:20 (8 × 10 minutes), then the 60-minute maintenance takes M1
            // to 10:20 before B starts.
            Assert.Equal(D("04T10:20"), Records(maintained, "B").First().StartDate);
            Assert.Equal(1, maintained.FindResource("M1").MaintenancePlanCount);
            // Maintenance counts as success, so no error is listed.
            Assert.Empty(BaseUtility.ErrorList);

            // With the maintenance option set to H, the worn M1 makes B fail instead.
            ScheduleData dropped = Run(plan, "Kaynaklar=E", "OmruBitenKaynaginBakimPlaniYapilsin=H");
            Assert.Empty(Records(dropped, "B"));
            Assert.Equal("B", BaseUtility.ErrorList.Single().ProdOrdeNumber);

            // 20 units need twice M1's whole lifetime, so even a fresh M1 can't hold them, and A
            // is dropped with an error.
            Task<ScheduleData> tooLong = Task.Run(() => Run(plan.Replace("order A P1 8", "order A P1 20"), "Kaynaklar=E"));
            Assert.True(tooLong.Wait(20000));
            Assert.Empty(Records(tooLong.Result, "A"));
            Assert.Equal("A", BaseUtility.ErrorList.Single().ProdOrdeNumber);
        }

        [Fact]
        public void PrerequisitesComeFromJobsStockAndDocuments()
        {
            const string plan = "machine 1 shift=08:00-16:00\nmachine 2 shift=08:00-16:00\nproduct S1 stock=100\n" +
                "order A P1 4 2027-01-05T12:00\nop 10 1:60\norder B P2 4 2027-01-06T12:00\nop 10 2:30\nneed P1 1\n" +
                "order C P3 2 2027-01-06T12:00\nop 10 2:30\nneed S1 0.2\norder E P4 2 2027-01-08T12:00\nop 10 2:30\nneed Q1 0.5\ndoc D1 Q1 10 2027-01-06T09:00\n";

            ScheduleData data = Run(plan);
            // B needs P1, which only A makes, so B starts when A's 4 × 60 minutes end at 12:00.
            Assert.Equal(D("04T12:00"), Records(data, "B").First().StartDate);
            // C's S1 comes from the stock of 100, so C starts at 08:00 and the stock is left at
            // 90.
            Assert.Equal(D("04T08:00"), Records(data, "C").First().StartDate);
            Assert.Equal(90, data.Products.Single(p => p.Code == "S1").Inventory.RemainingQuantity, 6);
            // E's Q1 has neither stock nor a job, only document D1, so E waits for D1's 09:00, and
            // D1's quantity drops from 10 to 6.
            Assert.Equal(D("06T09:00"), Records(data, "E").First().StartDate);
            Assert.Equal(6, ((Job)data.Jobs.Items.Single(j => j.Order.Number == "E")).PreRequirements.Items[0].CandidateDocuments[0].Document.DocumentQuantity, 6);

            ScheduleData noStock = Run(plan, "StokBakiyeleriDikkateAlinsin=H");
            // With stock not counted, C's S1 can't be supplied and C gets no records.
            Assert.Empty(Records(noStock, "C"));
        }

        [Fact]
        public void AMachineWithNoTimeLeftEndsTheRunWithItsMessage()
        {
            // C's 8 × 60 minutes fill machine 2's only window, leaving no time for A's op 20.
            ScheduleData data = PlanReader.Read(Head + "machine 1 shift=08:00-16:00\nmachine 2\norder C P2 8 2027-01-04T16:00\nop 10 2:60\n" +
                "order A P1 1 2027-01-05T16:00\nop 10 1:60\nop 20 2:30\n");
            // Machine 2's plan line has no shift, so its single 08:00-16:00 window is set here.
            data.FindMachine("2").AvailableTimes = new AvailableTimeList();
            data.FindMachine("2").AvailableTimes.Add(D("04T08:00"), D("04T16:00"));

            Task<Exception> run = Task.Run(() => Record.Exception(() => Run(data)));
            Assert.True(run.Wait(20000));
            Exception innermost = run.Result;
            // The message is read from the innermost exception, because the run wraps it in
            // others.
            while (innermost.InnerException != null)
                innermost = innermost.InnerException;
            Assert.Equal("Makine ve kaynaklar için ortak uygun zaman bulunamadı", innermost.Message);
        }

        [Fact]
        public void SubcontractorWorkRunsFromDepartureToArrival()
        {
            // Machine 9 departs on weekday 2 at 09:00 and arrives on weekday 4 at 12:00, with
            // weekdays numbered as in the SubcontractorLogistic below, where 5 is Friday.
            const string plan = "machine 1 shift=08:00-16:00\nmachine 9 type=subcontractor infinite logistic=2@09:00>4@12:00\n" +
                "order A P1 4 2027-01-15T12:00\nop 10 1:30\nop 20 9:0\n";

            List<JobScheduleInfo> sent = Records(Run(plan), "A").Where(r => r.MachineCode == "9").ToList();
            // Op 10 ends at 10:00 on the plan's first day, a Monday, so the work leaves at the
            // next day-2 departure and returns at the day-4 arrival.
            Assert.Equal(D("05T09:00"), sent.First().StartDate);
            Assert.Equal(D("07T12:00"), sent.Last().EndDate);

            // A subcontractor with a calendar works from the departure up to the arrival, a record a window.
            List<JobScheduleInfo> limited = Records(Run("machine 1 shift=08:00-16:00\nmachine 9 type=subcontractor shift=08:00-16:00 logistic=1@10:00>3@12:00\n" +
                "order A P1 4 2027-01-22T16:00\nop 10 1:75\nop 20 9:0\n"), "A").Where(r => r.MachineCode == "9").ToList();
            // The shift cuts the span from the 10:00 departure to the 12:00 arrival into one
            // record per window.
            Assert.Equal(new[] { D("04T10:00"), D("04T16:00"), D("05T08:00"), D("05T16:00"), D("06T08:00"), D("06T12:00") },
                limited.SelectMany(r => new[] { r.StartDate, r.EndDate }));

            Task<Exception> noArrival = Task.Run(() => Record.Exception(() => Run(plan.Replace(">4@12:00", ""))));
            Assert.True(noArrival.Wait(20000));
            // Without an arrival time the run throws BaseAlgorithmException.
            Assert.IsType<BaseAlgorithmException>(noArrival.Result);

            SubcontractorLogistic friday = new SubcontractorLogistic { DayOfWeek = 5, Time = DateTime.MinValue.AddHours(9), WeekIndex = 1 };
            // From a Wednesday at 10:00 the expected result is 09:00 on the Friday a week after
            // the next one.
            Assert.Equal(D("22T09:00"), BaseUtility.GetDateFromSubContractorLogisticAfterTime(friday, D("13T10:00")));
            Assert.Equal(D("15T09:00"), BaseUtility.GetDateFromSubContractorLogisticBeforeTime(friday, D("13T10:00")));
            // A null logistic returns the given time unchanged.
            Assert.Equal(D("13T10:00"), BaseUtility.GetDateFromSubContractorLogisticAfterTime(null, D("13T10:00")));
        }

        [Fact]
        public void CommonWindowEndsWhereTheFirstResourceIsTaken()
        {
            ScheduleData data = PlanReader.Read(Head + "machine 1 shift=08:00-16:00\nmachine 2 shift=08:00-16:00\nresource RA count=1\nresource RB count=1\n" +
                "order A P1 4 2027-01-05T12:00\nop 10 1:60\norder B P2 2 2027-01-05T12:00\nop 10 2:60\n");
            Operation taking = data.Jobs.Items[1].Operations.Items[0];
            // B's operation gets a saved record on machine 2 that holds RA from 10:00 to 12:00.
            IJobScheduleInfo info = taking.ScheduleInfoList.NewJobScheduleInfo();
            info.MachineCode = "2";
            info.StartDate = D("04T10:00");
            info.EndDate = D("04T12:00");
            info.AddProductionResourceUsage("RA", 1, 1, 0);
            info.Save();

            Dorlevel.Schedule.Job job = new Dorlevel.Schedule.Job(data.Jobs.Items[0]);
            IMachine machine = data.Jobs.Items[0].Operations.Items[0].MachineList.GetMachine(0);
            // A's operation on machine 1 is built directly and given both RA and RB, without a
            // run.
            Algorithm.OperationProdResourceMachineInfo oprmi = new Algorithm.OperationProdResourceMachineInfo(job, job.OperationList[0], new BaseMachineClass(machine, 1), data, data.StartDate, new Algorithm.Machine(data, machine));
            oprmi.AddToProdResourceItems(new ProdResourceClass(data.FindResource("RA"), 1, 0, 1, 1));
            oprmi.AddToProdResourceItems(new ProdResourceClass(data.FindResource("RB"), 1, 0, 1, 1));

            // The machine and both resources are free from 08:00. The window ends at 10:00, where
            // B's use of RA begins, rather than at the 16:00 shift end.
            AvailableTimeClass window = oprmi.IntersectAvailableTimeOfMachineAndProdResources(D("04T08:00"), TScheduleInfoType.sitSchedule);
            Assert.Equal(D("04T08:00"), window.StartTime);
            Assert.Equal(D("04T10:00"), window.EndTime);
        }
    }
}
