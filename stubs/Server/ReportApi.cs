// Stand-in for the company's mobile API: reports, their approval by the workflow's approvers, recovery and the
// approver's reports to review (ref/api-endpoints.md §2.8). States are the DTO ReportStateEnum values:
// 1 Draft, 2 Review, 3 Rejected, 4 Approved, 7 RecoveredFromPending, 8 RecoveredFromApproved; with periods on the owner's
// profile, 10 FailCreateReportPeriods, 11 FailUpdateReportPeriods (the period overlaps another report's) and
// 12 WithExpenseOutOfPeriod (it holds expenses, in state 90, dated outside its period).
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    public static partial class Api
    {
        private static readonly string[] NotFromReport = { "ExternalId", "State", "StateStr", "ExpensesToAdd", "ExpensesToRemove", "Expense", "MileageExpense", "UpdatedAt", "IsRemoved", "CreateFastReport", "RecoverState", "RecoveredDate", "ReportLiquidations" };

        public static void MapReports(WebApplication app, Store s)
        {
            void R(string verb, string pattern, Func<Req, Res> f) => StandInServer.Route(app, s, verb, pattern, f);

            R("GET", "Api/v3/Report", r =>
            {
                var approvedToo = string.Equals(r.Q("getApprovedReports"), "true", StringComparison.OrdinalIgnoreCase);
                var mine = s.List("Reports").Where(x => x.I("_Owner") == r.Uid && (approvedToo || x.I("State") != 4));
                return Res.Ok(s.Since(mine, r.Q("updatedat"), r.Q("isFirstSync")).Select(x => ReportOut(s, x)));
            });
            R("POST", "Api/v6/Report/ToReview", r => Res.Ok(ToReview(r)));
            R("GET", "Api/v2/Report/ToReviewById", r =>
            {
                var rep = Report(s, J.Int(r.Q("reportId")));
                return rep != null && s.Approvers(rep.I("WorkflowId")).Contains(r.Uid) && rep.I("State") != 1 ? Res.Ok(ReviewOut(s, rep, r.Uid)) : Res.NotFound;
            });
            R("GET", "Api/v4/Report/Approved", r =>
            {
                var page = Math.Max(1, J.Int(r.Q("pageNum")) ?? 1);
                var approved = s.List("Reports").Where(x => x.I("_Owner") == r.Uid && x.I("State") == 4 && !x.B("IsRemoved"));
                return Res.Ok(approved.OrderByDescending(x => x.T("UpdatedAt")).Skip((page - 1) * 10).Take(10).Select(x => ReportOut(s, x)));
            });
            R("GET", "Api/Report/Approved/{externalId}", r =>
            {
                var rep = Report(s, J.Int(r.R("externalId")));
                return rep != null && rep.I("_Owner") == r.Uid && rep.I("State") == 4 ? Res.Ok(ReportOut(s, rep)) : Res.NotFound;
            });
            R("GET", "Api/Report/CostumerReportName", r => Res.Ok(CustomerReportName(s)));
            R("POST", "Api/Report/IsCurrentExpensesRequiringDigitalSignature", r =>
            {
                var rep = Report(s, r.Obj.I("ReportId"));
                if (rep == null || (rep.I("_Owner") != r.Uid && !IsReviewer(s, rep, r.Uid)))
                {
                    return Res.NotFound;
                }
                var owner = s.User(rep.I("_Owner") ?? 0);
                var required = owner.B("ElectronicSignatureEnabled") && (owner.B("ElectronicSignatureApplyToAllWorkflows") || (s.Master("Workflow", rep.I("WorkflowId"))?.B("RequesterElectronicSignatureRequired") ?? false));
                return Res.Ok(new { ErrorResponse = (int?)null, CustomMessage = (string)null, Data = required && InReport(s, rep).Any() });
            });
            R("POST", "Api/Report", r =>
            {
                var body = r.Obj;
                var seed = body.S("Seed");
                var rep = seed == null ? null : s.List("Reports").FirstOrDefault(x => x.I("_Owner") == r.Uid && x.S("Seed") == seed && !x.B("IsRemoved"));
                if (rep != null)
                {
                    return Res.Ok(ReportResponse(s, rep, new List<string>(), new List<string>(), new List<string>(), true));
                }
                var missing = s.Masters("DynamicField").Where(f => f.I("entityType") == 2 && f.B("isRequired"))
                    .Where(f => !body.A("DynamicFieldValues").Cast<JObject>().Any(v => v.I("dynamicFieldId") == f.I("id") && !string.IsNullOrEmpty(v.S("value"))));
                if (missing.Any())
                {
                    return Res.Ok(new { ExternalId = 0, ExpensesAdded = new string[0], ExpensesNotAdded = new string[0], ExpensesNotAddedByRule = new string[0], ErrorResponse = (int?)null, CustomMessage = "Required fields are empty: " + string.Join(", ", missing.Select(f => f.S("name"))) }, 400);
                }
                rep = new JObject { ["ExternalId"] = s.NewId(), ["_Owner"] = r.Uid, ["State"] = 1 };
                rep.Apply(body, NotFromReport);
                rep.Set("Name", string.IsNullOrWhiteSpace(rep.S("Name")) ? CustomerReportName(s) : rep.S("Name"));
                rep.Set("WorkflowId", rep.I("WorkflowId") ?? r.User.I("DefaultWorkflowId")).Set("Date", rep.T("Date") ?? s.Now());
                s.List("Reports").Add(rep);
                var ids = body.B("CreateFastReport")
                    ? Mine(r).Where(e => !e.B("IsRemoved") && e.I("ReportId") == null && e.I("State") == 80 && e.I("Source") != 3).Select(e => e.S("ExternalId"))
                    : body.A("ExpensesToAdd").Select(t => (string)t);
                var added = AddExpenses(r, rep, ids.ToList());
                return Res.Ok(added.Set("ReportGaldetecState", Periods(s, rep, 10)));
            });
            R("PUT", "Api/Report", r => ChangeReport(r, rep =>
            {
                rep.Apply(r.Obj, NotFromReport);
                // With periods, expenses left outside the new period stay (see Periods) until the owner removes them.
                var outOfPeriod = s.User(r.Uid).B("HasReportsGaldetecPeriods") ? new List<JObject>() : InReport(s, rep).Where(e => !InPeriod(rep, e)).ToList();
                outOfPeriod.ForEach(e => s.Touch(e.Set("ReportId", null)));
                var res = AddExpenses(r, rep, r.Obj.A("ExpensesToAdd").Select(t => (string)t).ToList());
                ((JArray)res["ExpensesNotAddedByRule"]).Merge(new JArray(outOfPeriod.Select(e => e.S("ExternalId"))));
                return res.Set("ReportGaldetecState", Periods(s, rep, 11));
            }));
            R("PUT", "Api/Report/Expenses", r => ChangeReport(r, rep => AddExpenses(r, rep, r.Obj.A("ExpensesToAdd").Select(t => (string)t).ToList())));
            R("PUT", "Api/Report/RemoveExpenses", r => !s.Company.B("QuiteExpensesEnabled")
                ? Res.Ok(new { ErrorResponse = 14, CustomMessage = "Removing expenses from reports is not enabled" }, 409)
                : ChangeReport(r, rep =>
            {
                var ids = r.Obj.A("ExpensesToRemove").Select(t => (string)t).ToList();
                var removed = InReport(s, rep).Where(e => ids.Contains(e.S("ExternalId"))).ToList();
                removed.ForEach(e => s.Touch(e.Set("ReportId", null)));
                removed.Where(e => e.I("State") == 90).ToList().ForEach(e => EnrichExpense(s, e, r.User));
                Periods(s, rep, 11);
                s.Touch(rep);
                return ReportResponse(s, rep, new List<string>(), removed.Select(e => e.S("ExternalId")).ToList(), new List<string>(), true);
            }));
            R("PUT", "Api/Report/Approve", Approve);
            R("PUT", "Api/Report/Reject", r =>
            {
                var rep = Report(s, r.Obj.I("ExternalId"));
                if (rep == null || !IsReviewer(s, rep, r.Uid))
                {
                    return Message("Only the approver of the report can reject it", 409);
                }
                s.Touch(rep.Set("State", 3).Set("_Step", null));
                s.Notify(rep.I("_Owner") ?? 0, "Report", "Report rejected", rep.S("Name"), $"{r.User.S("UserName")} rejected {rep.S("Name")}: {r.Obj.S("Comments")}", rep.I("ExternalId") ?? 0, "ReportId");
                return Message(null);
            });
            R("PUT", "Api/Report/Recover", r =>
            {
                var rep = Report(s, r.Obj.I("ExternalId"));
                var options = (JObject)s.Company["RecoverReportOptions"];
                var state = rep?.I("State");
                if (rep == null || rep.I("_Owner") != r.Uid || !((state == 2 && options.B("CanRecoverPendingReport")) || (state == 4 && options.B("CanRecoverApprovedReport"))))
                {
                    return Message("This report cannot be recovered", 409);
                }
                rep["_Before"] = new JObject { ["State"] = state, ["Step"] = rep["_Step"]?.DeepClone(), ["Expenses"] = new JArray(InReport(s, rep).Select(e => e.S("ExternalId"))) };
                s.Touch(rep.Set("State", state == 2 ? 7 : 8).Set("RecoverState", state == 2 ? 2 : 1).Set("RecoveredDate", s.Now()).Set("_Step", null));
                return Message(null);
            });
            R("PUT", "Api/Report/UndoChanges/{reportId}", r =>
            {
                var rep = Report(s, J.Int(r.R("reportId")));
                if (rep == null || rep.I("_Owner") != r.Uid || !(rep["_Before"] is JObject before))
                {
                    return Res.NotFound;
                }
                var ids = before.A("Expenses").Select(t => (string)t).ToList();
                foreach (var e in Mine(r).Where(e => !e.B("IsRemoved") && (ids.Contains(e.S("ExternalId")) != (e.I("ReportId") == rep.I("ExternalId")))))
                {
                    s.Touch(e.Set("ReportId", ids.Contains(e.S("ExternalId")) ? rep.I("ExternalId") : null));
                }
                rep.Remove("_Before");
                s.Touch(rep.Set("State", before["State"]).Set("_Step", before["Step"]).Set("RecoverState", null).Set("RecoveredDate", null));
                return Res.Empty();
            });
            R("DELETE", "Api/Report/{externalId}", r =>
            {
                var rep = Report(s, J.Int(r.R("externalId")));
                if (rep == null || rep.I("_Owner") != r.Uid)
                {
                    return Res.NotFound;
                }
                if (!Editable(rep))
                {
                    return Res.Empty(409);
                }
                InReport(s, rep).ToList().ForEach(e => s.Touch(e.Set("ReportId", null)));
                s.List("Advances").Where(a => a.I("reportId") == rep.I("ExternalId")).ToList().ForEach(a => s.Touch(a.Set("reportId", null)));
                s.Touch(rep.Set("IsRemoved", true));
                return Res.Empty();
            });
        }

        public static JObject Report(Store s, int? id) => id == null ? null : s.List("Reports").FirstOrDefault(x => x.I("ExternalId") == id && !x.B("IsRemoved"));

        public static bool Editable(JObject report) => report.I("State") is 1 or 3 or 7 or 8 or 10 or 11 or 12;

        /// <summary>True when the expense is in a report that is under review or approved.</summary>
        public static bool Locked(Store s, JObject e)
        {
            var report = Report(s, e.I("ReportId"));
            return report != null && !Editable(report);
        }

        public static bool IsReviewer(Store s, JObject report, int uid)
        {
            if (report == null || report.I("State") != 2)
            {
                return false;
            }
            var approvers = s.Approvers(report.I("WorkflowId"));
            var step = report.I("_Step") ?? 0;
            return step < approvers.Count && approvers[step] == uid;
        }

        public static void TouchReport(Store s, int? id)
        {
            var report = Report(s, id);
            if (report != null)
            {
                s.Touch(report);
            }
        }

        private static IEnumerable<JObject> InReport(Store s, JObject rep) =>
            s.List("Expenses").Where(e => e.I("ReportId") == rep.I("ExternalId") && !e.B("IsRemoved") && e.I("_Owner") == rep.I("_Owner"));

        private static bool InPeriod(JObject rep, JObject e)
        {
            var date = e.T("Date");
            return date == null || ((rep.T("StartPeriod") ?? DateTime.MinValue) <= date && date <= (rep.T("EndPeriod")?.AddDays(1) ?? DateTime.MaxValue));
        }

        /// <summary>
        /// With periods on the owner's profile, an open report whose period overlaps another of the owner's reports
        /// is in the given overlap state (10 when created, 11 when updated; a 10 stays 10); otherwise one holding
        /// expenses outside its period is 12 and those expenses are 90; otherwise it is open again.
        /// </summary>
        private static int? Periods(Store s, JObject rep, int overlapState)
        {
            var owner = s.User(rep.I("_Owner") ?? 0);
            if (!owner.B("HasReportsGaldetecPeriods") || !(rep.I("State") is 1 or 10 or 11 or 12))
            {
                return rep.I("State");
            }
            DateTime? start = rep.T("StartPeriod"), end = rep.T("EndPeriod");
            var overlap = start != null && end != null && s.List("Reports").Any(x => x.I("_Owner") == rep.I("_Owner") && x.I("ExternalId") != rep.I("ExternalId")
                && !x.B("IsRemoved") && x.T("StartPeriod") <= end && start <= x.T("EndPeriod"));
            var outside = InReport(s, rep).Where(e => !InPeriod(rep, e)).ToList();
            foreach (var e in InReport(s, rep).Where(e => (e.I("State") == 90) != outside.Contains(e)).ToList())
            {
                if (outside.Contains(e))
                {
                    e.Set("State", 90);
                }
                else
                {
                    EnrichExpense(s, e, owner);
                }
                s.Touch(e);
            }
            rep.Set("State", overlap ? (rep.I("State") == 10 ? 10 : overlapState) : outside.Any() ? 12 : 1);
            return rep.I("State");
        }

        private static string CustomerReportName(Store s) => string.Format(J.Es, s.Company.S("CustomReportName") ?? "{0:yyyy-MM}", DateTime.UtcNow);

        private static decimal ToCurrency(Store s, decimal amount, int? from, JObject to) =>
            amount / (s.Master("Currency", from)?.D("exchangeRate") ?? 1) * (to.D("exchangeRate") ?? 1);

        private static decimal Money(Store s, JObject e, JObject to) =>
            ToCurrency(s, (e.I("ExpenseTypeId") == 5 ? Math.Round((e.D("Ammount") ?? 0) * (e.D("MileageAmount") ?? 0), 2) : e.D("Ammount")) ?? 0, e.I("CurrencyId"), to);

        private static Res ChangeReport(Req r, Func<JObject, JObject> change)
        {
            var rep = Report(r.Store, r.Obj.I("ExternalId"));
            if (rep == null || rep.I("_Owner") != r.Uid)
            {
                return Res.NotFound;
            }
            if (!Editable(rep))
            {
                return Res.Ok(ReportResponse(r.Store, rep, new List<string>(), new List<string>(), new List<string>(), false));
            }
            var res = change(rep);
            r.Store.Touch(rep);
            return Res.Ok(res);
        }

        private static JObject AddExpenses(Req r, JObject rep, List<string> ids)
        {
            var s = r.Store;
            List<string> added = new List<string>(), notAdded = new List<string>(), byRule = new List<string>();
            foreach (var id in ids.Where(i => i != null).Distinct())
            {
                var e = FindExpense(r, id, mine: true);
                if (e == null || (e.I("ReportId") != null && e.I("ReportId") != rep.I("ExternalId") && Locked(s, e)))
                {
                    notAdded.Add(id);
                }
                else if (!InPeriod(rep, e))
                {
                    byRule.Add(id);
                }
                else
                {
                    TouchReport(s, e.I("ReportId"));
                    s.Touch(e.Set("ReportId", rep.I("ExternalId")).Set("AddedReportDate", s.Now()));
                    added.Add(id);
                }
            }
            s.Touch(rep);
            return ReportResponse(s, rep, added, notAdded, byRule, true);
        }

        private static JObject ReportResponse(Store s, JObject rep, List<string> added, List<string> notAdded, List<string> byRule, bool applied) => new JObject
        {
            ["ExternalId"] = rep.I("ExternalId"), ["ReportName"] = rep.S("Name"), ["AmmountStr"] = ReportOut(s, rep).S("AmmountStr"),
            ["ExpensesAdded"] = new JArray(added), ["ExpensesNotAdded"] = new JArray(notAdded), ["ExpensesNotAddedByRule"] = new JArray(byRule),
            ["CanUpdateInRecoveredReport"] = applied, ["ReportGaldetecState"] = rep.I("State"), ["ErrorResponse"] = null,
            ["CustomMessage"] = applied ? null : "The report is under review or approved and cannot be changed"
        };

        private static Res Message(string message, int status = 200) => Res.Ok(new { ErrorResponse = (int?)null, CustomMessage = message }, status);

        /// <summary>The owner sends the report for approval; the approver of the current step approves it.</summary>
        private static Res Approve(Req r)
        {
            var s = r.Store;
            var rep = Report(s, r.Obj.I("ExternalId"));
            if (rep == null)
            {
                return Message("The report does not exist", 404);
            }
            var id = rep.I("ExternalId") ?? 0;
            var approvers = s.Approvers(rep.I("WorkflowId"));
            if (rep.I("_Owner") == r.Uid && Editable(rep))
            {
                if (approvers.Count == 0)
                {
                    return Message("The report's workflow has no approver", 409);
                }
                if (!InReport(s, rep).Any())
                {
                    return Message("The report has no expenses", 409);
                }
                rep.Remove("_Before");
                s.Touch(rep.Set("State", 2).Set("_Step", 0).Set("RecoverState", null));
                s.Notify(approvers[0], "ReportToReview", "Report to review", rep.S("Name"), $"{r.User.S("UserName")} sent {rep.S("Name")} for approval", id, "ReportId");
                return Message(null);
            }
            if (!IsReviewer(s, rep, r.Uid))
            {
                return Message("The report is not waiting for your approval", 409);
            }
            var step = (rep.I("_Step") ?? 0) + 1;
            if (step < approvers.Count)
            {
                s.Touch(rep.Set("_Step", step));
                s.Notify(approvers[step], "ReportToReview", "Report to review", rep.S("Name"), $"{rep.S("Name")} is waiting for your approval", id, "ReportId");
                return Message(null);
            }
            s.Touch(rep.Set("State", 4).Set("_Step", null));
            foreach (var a in s.List("Advances").Where(a => a.I("reportId") == id && a.I("statusId") is 2 or 5))
            {
                s.Touch(a.Set("statusId", 4));
            }
            s.Notify(rep.I("_Owner") ?? 0, "ReportApproved", "Report approved", rep.S("Name"), $"{r.User.S("UserName")} approved {rep.S("Name")}", id, "ReportId");
            return Message(null);
        }

        private static JArray ToReview(Req r)
        {
            var s = r.Store;
            var body = r.Obj;
            var since = body.T("UpdatedAt") ?? DateTime.MinValue;
            var take = Math.Max(0, body.I("ToTake") ?? 30);
            var known = body.G("UpdateAtsByIds") as JObject ?? new JObject();
            var pending = s.List("Reports").Where(x => IsReviewer(s, x, r.Uid)).ToList();
            IEnumerable<JObject> result;
            if (since <= DateTime.MinValue.AddYears(1))
            {
                result = pending.OrderByDescending(x => x.T("UpdatedAt")).Take(take);
            }
            else if (known.Count > 0 || body.I("Mode") == 1)
            {
                // Newer: changed since the newest one the device has, or since the copy it has; plus removals.
                var changed = pending.Where(x => x.T("UpdatedAt") > since || (known.G(x.S("ExternalId")) != null && x.T("UpdatedAt") > known.T(x.S("ExternalId"))?.AddMilliseconds(1)));
                var gone = known.Properties().Select(p => J.Int(p.Name)).Where(id => !pending.Any(x => x.I("ExternalId") == id))
                    .Select(id => s.List("Reports").FirstOrDefault(x => x.I("ExternalId") == id) ?? new JObject { ["ExternalId"] = id, ["IsRemoved"] = true, ["UpdatedAt"] = s.Now() });
                result = changed.OrderBy(x => x.T("UpdatedAt")).Take(take).Concat(gone.ToList());
            }
            else
            {
                result = pending.Where(x => x.T("UpdatedAt") < since).OrderByDescending(x => x.T("UpdatedAt")).Take(take);
            }
            return new JArray(result.Select(x => ReviewOut(s, x, r.Uid)));
        }

        /// <summary>ReportApiModel: the stored report with its amount, expenses and liquidation worked out.</summary>
        public static JObject ReportOut(Store s, JObject rep)
        {
            var o = rep.Out();
            if (rep.I("_Owner") == null)
            {
                return o;
            }
            var owner = s.User(rep.I("_Owner") ?? 0);
            var cur = s.Currency(owner);
            var expenses = InReport(s, rep).ToList();
            var total = expenses.Sum(e => Money(s, e, cur));
            o.Set("Ammount", total).Set("AmmountStr", J.Money(total, cur)).Set("Sign", cur.S("sign")).Set("DecimalNumbers", cur.I("decimalNumbers"));
            o.Set("UserName", owner.S("UserName")).Set("WorkflowName", s.Master("Workflow", rep.I("WorkflowId"))?.S("Name"));
            var states = new[] { "", "Draft", "Pending approval", "Rejected", "Approved", "Reviewing", "Recovering", "Recovered", "Recovered", "", "Overlapping period", "Overlapping period", "Expenses out of period", "" };
            o.Set("StateStr", states[Math.Clamp(rep.I("State") ?? 0, 0, 13)]).Set("HasAlerts", false).Set("CreateFastReport", false);
            o.Set("ExpensesToAdd", null).Set("ExpensesToRemove", null).Set("DynamicFieldValues", rep.A("DynamicFieldValues"));
            o.Set("Expense", new JArray(expenses.Where(e => e.I("ExpenseTypeId") != 5).Select(J.Out)));
            o.Set("MileageExpense", new JArray(expenses.Where(e => e.I("ExpenseTypeId") == 5).Select(J.Out)));
            var advances = s.List("Advances").Where(a => a.I("reportId") == rep.I("ExternalId") && !a.B("IsRemoved") && a.I("statusId") is 2 or 4 or 5).ToList();
            var liquidations = new JArray();
            string result = null;
            if (advances.Count > 0)
            {
                var diff = advances.Sum(a => ToCurrency(s, a.D("totalAmount") ?? 0, a.I("currencyId"), cur)) - expenses.Where(e => e.B("IsRepayable")).Sum(e => Money(s, e, cur));
                liquidations.Add(new JObject
                {
                    ["ReportId"] = rep.I("ExternalId"), ["Currency"] = cur.Out(), ["ToReturn"] = Math.Max(diff, 0), ["ToReceive"] = Math.Max(-diff, 0),
                    ["ExchangeRateLiquidation"] = null, ["UpdatedAt"] = rep["UpdatedAt"], ["IsRemoved"] = false
                });
                result = (diff >= 0 ? "To return " : "To receive ") + J.Money(Math.Abs(diff), cur) + " " + cur.S("sign");
            }
            return o.Set("ReportLiquidations", liquidations).Set("LiquidationResult", result);
        }

        /// <summary>ReportToReviewApiModel for the approver; removed when it no longer waits for this approver.</summary>
        private static JObject ReviewOut(Store s, JObject rep, int uid)
        {
            var o = ReportOut(s, rep);
            o.Set("ExpensesV3", o.G("Expense") ?? new JArray()).Set("MileagesV3", o.G("MileageExpense") ?? new JArray());
            o.Remove("Expense");
            o.Remove("MileageExpense");
            o.Set("Alerts", new JArray()).Set("CanDelete", false).Set("CanEdit", true).Set("ExternalValidation", false).Set("UserId", rep.I("_Owner"));
            o.Set("DigitalSignatureRequired", false).Set("IsRemoved", rep.B("IsRemoved") || !IsReviewer(s, rep, uid));
            o.Set("Advances", new JArray(s.List("Advances").Where(a => a.I("reportId") == rep.I("ExternalId") && !a.B("IsRemoved")).Select(a => new JObject
            {
                ["name"] = a.S("name"), ["ammount"] = a.S("ammount"), ["advanceId"] = a.I("advanceId"), ["externalId"] = a.S("externalId"), ["userId"] = a.I("userId"),
                ["reportId"] = a.I("reportId"), ["totalAmount"] = a.D("totalAmount"), ["currencyId"] = a.I("currencyId"), ["sign"] = a.S("sign"),
                ["decimalNumbers"] = a.I("decimalNumbers"), ["updatedAt"] = a["UpdatedAt"], ["isRemoved"] = false,
                ["currencies"] = new JArray(a.A("currencies").Cast<JObject>().Select(c => new JObject { ["advanceForeignExchangeId"] = c.I("advanceForeignExchangeId"), ["active"] = true, ["target"] = c["target"] }))
            })));
            return o;
        }
    }
}
