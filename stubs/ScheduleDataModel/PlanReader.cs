// Stand-in for the ERP host's loading of the schedule data model: fills the in-memory model from a
// small text plan (one item per line, "#" starts a comment).
//   plan <start> <end>                                   dates as yyyy-MM-ddTHH:mm
//   machine <code> [type=single|multiple|subcontractor|oven|continuous|assembly|boiler|manual]
//           [shift=08:00-12:00,13:00-17:00] [days=5|7] [processors=n] [infinite] [minrate=r]
//           [workcenter=WC] [flow] [flowstart=<machine>] [logistic=<dow>@HH:mm[><dow>@HH:mm[+weeks]],...]
//   resource <code> [count=n] [lifetime=x] [maint=<minutes>] [maxmaint=n] [employee] [expires=<date>]
//   product <code> [stock=q]
//   order <number> <item> <qty> <due> [priority=n] [release=<date>]
//   op <code> <machine>:<minutes>[/<per qty>][,...] [setup=<min>] [detached=<min>] [lot=q]
//      [res=<R>*<n>+<R>*<n>|<R>*<n>] [use=<lifetime per unit>] [fixed=<machine>@<date>]
//   need <product> <units made from one>                  a prerequisite of the last order
//   doc <number> <product> <qty> <due>                     a document that can cover a prerequisite
//   rule <machine> <from product> <to product> <minutes>  setup rule
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace ScheduleDataModel.InMemory
{
    public static class PlanReader
    {
        private const string DateFormat = "yyyy-MM-dd'T'HH:mm";

        public static ScheduleData ReadFile(string path)
        {
            return Read(File.ReadAllText(path));
        }

        public static ScheduleData Read(string text)
        {
            ScheduleData data = new ScheduleData();
            Job job = null;
            List<Document> documents = new List<Document>();
            List<string[]> machineLines = new List<string[]>();
            foreach (string rawLine in text.Split('\n'))
            {
                string line = rawLine.Split('#')[0].Trim();
                if (line.Length == 0) continue;
                string[] t = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                Dictionary<string, string> o = new Dictionary<string, string>();
                foreach (string x in t.Skip(1))
                    o[x.Split('=')[0]] = x.Contains("=") ? x.Substring(x.IndexOf('=') + 1) : "";
                switch (t[0])
                {
                    case "plan":
                        data.StartDate = Date(t[1]);
                        data.EndDate = Date(t[2]);
                        break;
                    case "machine":
                        machineLines.Add(t);
                        data.Machines.Add(ReadMachine(t[1], o, data));
                        break;
                    case "resource":
                        ProdResource r = new ProdResource();
                        r.Info.Code = t[1];
                        r.Info.Name = t[1];
                        r.Info.AvailableProductionResourceCount = int.Parse(Get(o, "count", "1"));
                        r.Info.ProdResourceType = o.ContainsKey("employee") ? TProdResourceType.prtEmployee : TProdResourceType.prtTool;
                        r.Lifetime = Num(Get(o, "lifetime", "0"));
                        r.Info.HasLifetime = o.ContainsKey("lifetime");
                        r.Info.Maintainable = o.ContainsKey("maint");
                        r.MaintenanceDuration = TimeSpan.FromMinutes(Num(Get(o, "maint", "0")));
                        r.Info.MaxMaintenanceCount = int.Parse(Get(o, "maxmaint", "0"));
                        if (o.ContainsKey("expires")) r.Info.ExpirationDate = Date(o["expires"]);
                        r.HorizonStart = data.StartDate;
                        r.HorizonEnd = data.EndDate.AddDays(365);
                        data.Resources.Add(r);
                        break;
                    case "product":
                        Product(data, t[1]).Inventory.RemainingQuantity = Num(Get(o, "stock", "0"));
                        break;
                    case "order":
                        job = new Job { Data = data, ItemProduct = Product(data, t[2]) };
                        job.Order = new ProductionOrder { Number = t[1], ItemCode = t[2], ConfigCode = "", Clc_DeliveryDate = Date(t[4]), OrderNo = data.Jobs.Items.Count + 1 };
                        job.Order.Priority = int.Parse(Get(o, "priority", "0"));
                        job.Order.ReleaseDate = o.ContainsKey("release") ? Date(o["release"]) : data.StartDate;
                        job.Quantity = Num(t[3]);
                        data.Jobs.Items.Add(job);
                        break;
                    case "op":
                        job.Operations.Items.Add(ReadOperation(t, o, job, data));
                        break;
                    case "need":
                        job.PreRequirements.Items.Add(new PreRequirement { Product = Product(data, t[1]), UnitPreRequirementQuantity = Num(t[2]), Owner = job.PreRequirements });
                        break;
                    case "doc":
                        documents.Add(new Document { DocumentType = 1, DocNumber = t[1], DocCont = 1, Product = Product(data, t[2]), DocumentQuantity = Num(t[3]), DueDate = Date(t[4]) });
                        break;
                    case "rule":
                        data.SetupRules.Add(new SetupRule { MachineCode = t[1], FromProduct = t[2], ToProduct = t[3], Seconds = Num(t[4]) * 60 });
                        break;
                    default:
                        throw new FormatException("Bilinmeyen satır: " + line);
                }
            }
            foreach (Job consumer in data.Jobs.Items)
                foreach (PreRequirement pr in consumer.PreRequirements.Items)
                {
                    foreach (Job producer in data.Jobs.Items.Where(x => x.ItemProduct == pr.Product))
                        producer.Parents.Items.Add(pr);
                    foreach (Document doc in documents.Where(x => x.Product == pr.Product))
                    {
                        pr.CandidateDocuments.Add(new CandidateDocument { Document = doc });
                        doc.Parents.Items.Add(pr);
                    }
                }
            return data;
        }

        private static Machine ReadMachine(string code, Dictionary<string, string> o, ScheduleData data)
        {
            Machine m = new Machine { Code = code, Description = "Makine " + code };
            switch (Get(o, "type", "single"))
            {
                case "multiple": m.Type = TMachineType.mtMultipleProcessor; break;
                case "subcontractor": m.Type = TMachineType.mtSubcontractor; break;
                case "oven": m.Type = TMachineType.mtOven; break;
                case "continuous": m.Type = TMachineType.mtContinuousOven; break;
                case "assembly": m.Type = TMachineType.mtAssemblyLine; break;
                case "boiler": m.Type = TMachineType.mtBoiler; break;
                case "manual": m.Type = TMachineType.mtManuelAssembly; break;
                default: m.Type = TMachineType.mtSingleProcessor; break;
            }
            m.InfinityCapacity = o.ContainsKey("infinite");
            m.ProcessorCount = Num(Get(o, "processors", "1"));
            m.MaxProdResourceCount = (int)m.ProcessorCount;
            m.MinOccupancyRate = Num(Get(o, "minrate", "0"));
            m.WorkCenter = new WorkCenter { Code = Get(o, "workcenter", ""), FlowShopWorkCenter = o.ContainsKey("flow"), FlowShopStartMachineCode = int.Parse(Get(o, "flowstart", "0")) };
            bool weekdaysOnly = Get(o, "days", "7") == "5";
            string[] shifts = Get(o, "shift", "00:00-24:00").Split(',');
            for (DateTime day = data.StartDate.Date; day <= data.EndDate.AddDays(30); day = day.AddDays(1))
            {
                if (weekdaysOnly && (day.DayOfWeek == DayOfWeek.Saturday || day.DayOfWeek == DayOfWeek.Sunday)) continue;
                foreach (string shift in shifts)
                {
                    string[] se = shift.Split('-');
                    m.AvailableTimes.Add(day + Span(se[0]), day + Span(se[1]));
                }
            }
            if (o.ContainsKey("logistic"))
                foreach (string pair in o["logistic"].Split(','))
                {
                    string[] da = pair.Split('>');
                    SubcontractorLogistic departure = Logistic(da[0]);
                    m.Departures.Items.Add(departure);
                    if (da.Length < 2) continue;
                    SubcontractorLogistic arrival = Logistic(da[1]);
                    departure.Reverse.Items.Add(arrival);
                    m.Arrivals.Items.Add(arrival);
                }
            return m;
        }

        private static Operation ReadOperation(string[] t, Dictionary<string, string> o, Job job, ScheduleData data)
        {
            Operation op = new Operation { Job = job, Code = t[1], OperationQuantity = job.Quantity, DueDate = job.Order.Clc_DeliveryDate, FixMachineCode = "" };
            op.AttachedSetupSeconds = Num(Get(o, "setup", "0")) * 60;
            op.DetachedSetupSeconds = Num(Get(o, "detached", "0")) * 60;
            double use = Num(Get(o, "use", "0"));
            if (o.ContainsKey("res"))
            {
                int setNo = 0;
                foreach (string set in o["res"].Split('|'))
                {
                    ProdResourceSet prs = new ProdResourceSet { SetNo = ++setNo, SetPriorityNumber = setNo };
                    foreach (string pair in set.Split('+'))
                    {
                        string[] rc = pair.Split('*');
                        ProdResourcePair p = new ProdResourcePair { RequiredProdResourceCount = Num(rc[1]), LifetimeConsumption = use };
                        p.Resources.Items.Add(data.FindResource(rc[0]));
                        prs.Pairs.Items.Add(p);
                    }
                    op.ResourceSets.Items.Add(prs);
                }
            }
            foreach (string alt in t[2].Split(','))
            {
                string[] mr = alt.Split(':');
                string[] rq = mr[1].Split('/');
                OperationMachine om = new OperationMachine(data.FindMachine(mr[0]), op) { RunTime = Num(rq[0]) };
                if (rq.Length > 1) om.ProductionQuantity = Num(rq[1]);
                if (o.ContainsKey("lot")) om.QuantityToNextOperation = Num(o["lot"]);
                op.Machines.Items.Add(om);
            }
            if (o.ContainsKey("fixed"))
            {
                string[] md = o["fixed"].Split('@');
                op.IsFixed = true;
                op.FixMachineCode = md[0];
                op.FixStartTime = Date(md[1]);
            }
            return op;
        }

        private static SubcontractorLogistic Logistic(string text)
        {
            string[] dw = text.Split('+');
            string[] dt = dw[0].Split('@');
            return new SubcontractorLogistic { DayOfWeek = int.Parse(dt[0]), Time = DateTime.MinValue + Span(dt[1]), WeekIndex = dw.Length > 1 ? int.Parse(dw[1]) : 0 };
        }

        private static Product Product(ScheduleData data, string code)
        {
            Product p = data.Products.FirstOrDefault(x => x.Code == code);
            if (p == null)
            {
                p = new Product { Code = code, ConfigCode = "" };
                data.Products.Add(p);
            }
            return p;
        }

        private static string Get(Dictionary<string, string> o, string key, string def)
        {
            string value;
            return o.TryGetValue(key, out value) ? value : def;
        }

        private static double Num(string s) { return double.Parse(s, CultureInfo.InvariantCulture); }
        private static DateTime Date(string s) { return DateTime.ParseExact(s, DateFormat, CultureInfo.InvariantCulture); }
        private static TimeSpan Span(string s) { return s == "24:00" ? TimeSpan.FromDays(1) : TimeSpan.ParseExact(s, "hh\\:mm", CultureInfo.InvariantCulture); }
    }
}
