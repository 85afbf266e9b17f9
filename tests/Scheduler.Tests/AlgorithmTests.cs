/*
 * Runs the scheduling algorithm end to end on small text plans, with options given as name=value
 * strings, and checks four things: the published option list, the records placed on each machine,
 * the three splitting policies, and the warning for a job that cannot be placed. Each test builds
 * its own ScheduleData and reads results through machine records, operation infos and Records
 * lookups by order number and operation. BaseUtility.ErrorList is read through the type rather
 * than an instance, so it is shared state, and the assembly turns off test parallelization so the
 * tests run one after another.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlgorithmImplementation = Algorithm.AlgorithmImplementation;
using BaseUtility = Dorlevel.Schedule.BaseUtility;
using BaseAlgorithmWarnings = Dorlevel.Schedule.BaseAlgorithmWarnings;
using ScheduleDataModel;
using ScheduleDataModel.InMemory;
using Xunit;
using static Scheduler.Tests.Plans;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Scheduler.Tests
{
    // Runs AlgorithmImplementation as the host does, on small in-memory plans.
    public class AlgorithmTests
    {
        [Fact]
        public void PublishesOptionListsWithDefaults()
        {
            // The selection is made before the run, and the test expects the same list to come
            // back filled with every option while HazirlikSuresi keeps "E".
            ScheduleOptionList list = new ScheduleOptionList();
            list.Select("HazirlikSuresi", "E");
            new AlgorithmImplementation { ScheduleData = PlanReader.Read(Head), ScheduleOptionList = list }.ExecuteAlgorithm();

            // Reads value index 0 of an option's value list, which these assertions treat as the
            // default or selected value.
            Func<string, string> first = name => list.GetScheduleOptionByName(name).ScheduleOptionValueList.GetScheduleOptionValue(0).Value;
            // The run publishes exactly 16 options into the list it was given.
            Assert.Equal(16, list.Options.Count);
            Assert.Equal("alEDD", first("SiralamaKriteri"));
            Assert.Equal("NONE", first("SiralamaKriteri5"));
            Assert.Equal("H", first("Kaynaklar"));
            Assert.Equal("lvDisable", first("GecisMiktariPolitikasi"));
            Assert.Equal("jsDisable", first("IsBolmePolitikasi"));
            Assert.Equal("E", first("StokBakiyeleriDikkateAlinsin"));
            Assert.Equal("H", first("DontCheckPreReqQuantiy"));
            Assert.Equal("E", first("HazirlikSuresi"));
            // Only HazirlikSuresi has its value type checked; it is a checkbox option.
            Assert.Equal(TValueType.vtCheckBox, list.Options.Single(o => o.Name == "HazirlikSuresi").ValueType);
            // Kaynaklar offers four values, with "H" first.
            Assert.Equal(4, list.GetScheduleOptionByName("Kaynaklar").ScheduleOptionValueList.ScheduleOptionValueCount);
        }

        /// <summary>
        /// Two machines, the second with a midday break; WO2 has the earliest due time and
        /// priority=1; the two rule lines give 90 minutes between P1 and P2 in either direction.
        /// </summary>
        private const string ThreeJobs =
            "machine 1 shift=08:00-16:00 days=5\n" +
            "machine 2 shift=08:00-12:00,13:00-17:00 days=5\n" +
            "order WO1 P1 10 2027-01-06T16:00 priority=2\nop 10 1:30 setup=60\nop 20 2:20 setup=30\n" +
            "order WO2 P2 6 2027-01-05T16:00 priority=1\nop 10 1:40 setup=60\nop 20 2:30,1:45\nop 30 2:10\n" +
            "order WO3 P1 4 2027-01-08T16:00 priority=3\nop 10 2:30\nop 20 1:20 setup=60\n" +
            "rule 1 P1 P2 90\nrule 1 P2 P1 90\n";

        [Fact]
        public void PlansJobsWithoutOverlapInOrderWithinCalendarsAndSetups()
        {
            ScheduleData data = Run(ThreeJobs, "HazirlikSuresi=E");

            // No operation may be left unscheduled in this plan.
            Assert.True(data.Jobs.Items.All(j => j.Operations.Items.All(o => o.IsScheduled)));
            foreach (Machine machine in data.Machines)
            {
                // Sorted by start, each record must begin no earlier than the previous one ends,
                // so records on one machine never overlap.
                List<JobScheduleInfo> onMachine = machine.Records.OrderBy(r => r.StartDate).ToList();
                for (int i = 1; i < onMachine.Count; i++)
                    Assert.True(onMachine[i].StartDate >= onMachine[i - 1].EndDate);
                // The available window found for a record's start must reach its end, so no record
                // runs past a shift end or across machine 2's break.
                Assert.All(onMachine, r => Assert.True(machine.AvailableTimes.GetNextAvailableTimeAfterTime(r.StartDate).EndTime >= r.EndDate));
            }
            foreach (Job job in data.Jobs.Items)
                for (int i = 1; i < job.Operations.Items.Count; i++)
                    Assert.True(job.Operations.Items[i].Infos.Items.Min(r => r.StartDate) >= job.Operations.Items[i - 1].CompletionTime);
            JobScheduleInfo firstOnMachine1 = data.FindMachine("1").Records.OrderBy(r => r.StartDate).First();
            // WO2, with the earliest due time and lowest priority number, opens machine 1, and its
            // first record is a setup record.
            Assert.Equal("WO2", firstOnMachine1.Owner.Job.Order.Number);
            Assert.Equal(TScheduleInfoType.sitSetupTime, firstOnMachine1.ScheduleInfoType);
            JobScheduleInfo changeOver = Records(data, "WO1", "10").First();
            // The test expects WO1's first operation-10 record to last 90 minutes, the rule value,
            // rather than its own setup=60.
            Assert.Equal(90, (changeOver.EndDate - changeOver.StartDate).TotalMinutes);
        }

        [Fact]
        public void SplittingPoliciesShareALateOperation()
        {
            // Order A is large and lists three machines, while order B's single operation also
            // needs machine 3.
            string plan = "machine 1 shift=08:00-16:00\nmachine 2 shift=08:00-16:00\nmachine 3 shift=08:00-16:00\n" +
                "order A P1 40 2027-01-05T12:00\nop 10 1:30,2:30,3:60\norder B P2 16 2027-01-04T12:00\nop 10 3:60\n";
            Func<ScheduleData, string> machines = d => string.Join(",", Records(d, "A").Select(r => r.MachineCode).Distinct().OrderBy(m => m));

            // The same plan runs under three IsBolmePolitikasi values: the default,
            // jsSplittingAuto and jsSplittingToAllAlternative.
            ScheduleData whole = Run(plan);
            ScheduleData auto = Run(plan, "IsBolmePolitikasi=jsSplittingAuto");
            ScheduleData all = Run(plan, "IsBolmePolitikasi=jsSplittingToAllAlternative");

            Assert.Equal("1", machines(whole));
            Assert.Equal(D("06T12:00"), whole.Jobs.Items[0].Operations.Items[0].CompletionTime);
            Assert.Equal("1,2", machines(auto));
            // Splitting A over machines 1 and 2 makes its operation complete earlier than on
            // machine 1 alone.
            Assert.Equal(D("05T10:00"), auto.Jobs.Items[0].Operations.Items[0].CompletionTime);
            Assert.Equal("1,2,3", machines(all));
            // Under every policy, A's record quantities must add up to 40 to six decimal places,
            // so splitting loses no quantity.
            Assert.All(new[] { whole, auto, all }, d => Assert.Equal(40, Records(d, "A").Sum(r => r.OperationQuantity), 6));
        }

        [Fact]
        public void JobThatCannotBePlacedGivesWarning()
        {
            // K1 has count=1 while A's operation asks for K1*2, so with Kaynaklar=E it cannot be
            // placed.
            ScheduleData data = Run("machine 1 shift=08:00-16:00\nresource K1 count=1\n" +
                "order A P1 4 2027-01-05T12:00\nop 10 1:30 res=K1*2\norder B P2 4 2027-01-06T12:00\nop 10 1:30\n", "Kaynaklar=E");

            // Exactly one warning is expected, and it names order A.
            BaseAlgorithmWarnings warning = Assert.Single(BaseUtility.ErrorList);
            Assert.Equal("A", warning.ProdOrdeNumber);
            Assert.Empty(Records(data, "A"));
            // B is not held back by A's failure and starts at the opening of machine 1's first
            // shift.
            Assert.Equal(D("04T08:00"), Records(data, "B").Single().StartDate);
        }
    }
}
