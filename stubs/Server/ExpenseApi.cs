// Stand-in for the company's mobile API: expenses, mileages, per diems, reconciliation, the four image/PDF
// uploads and the files they are served back from (ref/api-endpoints.md §2.1, §3, §5).
using System.Globalization;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    public static partial class Api
    {
        private static readonly string[] NotFromBody = { "State", "ExternalId", "ReportId", "ConciliatedBankMovements", "IsValidating", "UpdatedAt", "IsRemoved", "image", "ImageToReconcile" };

        public static void MapExpenses(WebApplication app, Store s)
        {
            void R(string verb, string pattern, Func<Req, Res> f) => StandInServer.Route(app, s, verb, pattern, f);

            R("GET", "Api/Expense/Image/{externalId}", r =>
            {
                var e = FindExpense(r, r.R("externalId"));
                return e == null ? Res.NotFound : Res.Ok(e.S("ImagePath") ?? "ERR: the expense has no image");
            });
            R("GET", "Api/Expense/AttachImage/{imageId}", r =>
            {
                var a = s.List("AttachedImages").FirstOrDefault(x => x.S("Id") == r.R("imageId"));
                return a == null ? Res.NotFound : Res.Ok(a.S("ImagePath"));
            });
            R("GET", "Api/v4/Expense", r => Res.Ok(s.Since(Mine(r).Where(e => e.I("ExpenseTypeId") != 5), r.Q("UpdatedAt"), r.Q("isFirstSync")).Select(J.Out)));
            R("GET", "Api/v3/MileageExpense", r => Res.Ok(s.Since(Mine(r).Where(e => e.I("ExpenseTypeId") == 5), r.Q("UpdatedAt"), r.Q("isFirstSync")).Select(J.Out)));
            R("GET", "Api/v2/Expense/CardTransactionByExternalId", r =>
            {
                var e = FindExpense(r, r.Q("ExternalId"));
                return e == null ? Res.NotFound : Res.Ok(e.Out());
            });
            R("GET", "Api/Expense/{externalId}", r =>
            {
                var e = FindExpense(r, r.R("externalId"));
                return e == null ? Res.NotFound : Res.Ok(e.Out());
            });
            R("POST", "Api/Expense/Manually", r => Create(r, r.Obj, 1));
            R("POST", "Api/Expense/Mileage", r => Create(r, r.Obj, 5));
            R("POST", "Api/Expense/PerDiem", r => Create(r, PerDiem(s, r.Obj), 6));
            R("PUT", "Api/Expense/Manually", r => Update(r, r.Obj, 1));
            R("PUT", "Api/Expense/Mileage", r => Update(r, r.Obj, 5));
            R("PUT", "Api/Expense/PerDiem", r => Update(r, PerDiem(s, r.Obj), 6));
            R("DELETE", "Api/Expense/{externalId}", r =>
            {
                var e = FindExpense(r, r.R("externalId"), mine: true);
                if (e == null)
                {
                    return Res.NotFound;
                }
                if (Locked(s, e))
                {
                    return Res.Empty(409);
                }
                e.Set("IsRemoved", true);
                s.Touch(e);
                TouchReport(s, e.I("ReportId"));
                return Res.Empty();
            });
            R("PUT", "Api/Payment/Conciliation", r =>
            {
                var target = FindExpense(r, r.Obj.S("ExternalId"), mine: true);
                var conciliator = FindExpense(r, r.Obj.S("ConciliatorExternalId"), mine: true);
                if (target == null || conciliator == null)
                {
                    return Res.NotFound;
                }
                target.Set("NeedReceipt", false).Set("JustificantExternalId", conciliator.S("ExternalId"));
                conciliator.Set("IsJustificant", true);
                s.Touch(target);
                s.Touch(conciliator);
                return Res.Ok(new { ErrorResponse = (int?)null, CustomMessage = (string)null });
            });

            // Uploads: JSON bodies with base64 content, answered with the stored expense or image.
            R("POST", "Api/Expense", r => UploadExpense(r, r.Obj.S("repositoryId"), r.Obj.S("image"), null));
            R("POST", "Api/Expense/RealTimeReconciliation", r =>
            {
                var image = r.Obj.G("ImageToReconcile") as JObject ?? new JObject();
                return UploadExpense(r, image.S("Seed"), image.S("Base64"), r.Obj);
            });
            R("POST", "Api/Expense/AttachImage", r =>
            {
                var a = Attach(r);
                return a == null ? Res.Empty(400) : Res.Ok(new { ExternalId = a.S("Id"), RepositoryId = a.S("RepositoryId"), ImagePath = a.S("ImagePath"), ExpenseId = 0, EntityType = 0 });
            });
            R("POST", "Api/Payment/Conciliation", r =>
            {
                var a = Attach(r);
                if (a == null)
                {
                    return Res.Empty(400);
                }
                var e = Mine(r).FirstOrDefault(x => !x.B("IsRemoved") && x.S("RepositoryId") == a.S("RepositoryId"));
                if (e != null)
                {
                    e.A("AttachedImages").Add(new JObject { ["id"] = a.I("Id"), ["imagePath"] = a.S("ImagePath") });
                    e.Set("NeedReceipt", false);
                    s.Touch(e);
                }
                return Res.Ok(new { ExternalId = a.S("Id"), RepositoryId = a.S("RepositoryId"), ImagePath = a.S("ImagePath"), ConciliatorExternalId = e?.S("ExternalId"), ExpenseId = e?.I("ExternalId") ?? 0, EntityType = 1 });
            });
            R("GET", "files/{id}", r => s.Files.TryGetValue(r.R("id") ?? "", out var f)
                ? new Res { Bytes = f.Bytes, Type = f.Type } : Res.NotFound);
        }

        public static IEnumerable<JObject> Mine(Req r) => r.Store.List("Expenses").Where(e => e.I("_Owner") == r.Uid);

        /// <summary>An expense the caller owns, or (unless mine) one in a report the caller is reviewing now.</summary>
        public static JObject FindExpense(Req r, string externalId, bool mine = false)
        {
            var e = r.Store.List("Expenses").FirstOrDefault(x => x.S("ExternalId") == externalId && !x.B("IsRemoved"));
            return e != null && (e.I("_Owner") == r.Uid || (!mine && IsReviewer(r.Store, Report(r.Store, e.I("ReportId")), r.Uid))) ? e : null;
        }

        /// <summary>Fills the fields the server works out: names, money texts, state, mileage amount.</summary>
        public static void EnrichExpense(Store s, JObject e, JObject owner)
        {
            e["_Owner"] = owner.I("Id");
            var type = e.I("ExpenseTypeId") ?? 1;
            e.Set("ExpenseTypeId", type);
            decimal? money = e.D("Ammount");
            if (type == 5)
            {
                // The app sends the distance as Ammount and reads MileageAmount as the rate; the money is distance x the group's rate.
                var group = s.Masters("MileageGroup").FirstOrDefault(g => g.I("id") == (e.I("MileageGroupId") ?? owner.I("GroupKmId")));
                var rate = group?.D("rate") ?? 0;
                money = Math.Round((e.D("Ammount") ?? 0) * rate, 2);
                e.Set("MileageGroupId", group?.I("id")).Set("MileageAmount", rate);
                e.Set("Formula", $"{(e.D("Ammount") ?? 0).ToString(J.Es)} km x {rate.ToString(J.Es)}");
                e.Set("PaymentTypeId", e.I("PaymentTypeId") ?? owner.I("PaymentTypeKmId")).Set("CategoryId", e.I("CategoryId") ?? owner.I("CategoryKmId"));
                if (string.IsNullOrWhiteSpace(e.S("Provider")))
                {
                    e.Set("Provider", string.Join(" - ", e.A("MileageItinerary").Cast<JObject>().OrderBy(i => i.I("order")).Select(i => i.S("location"))));
                }
            }
            var cur = s.Currency(owner, e.I("CurrencyId"));
            e.Set("CurrencyId", cur.I("id")).Set("Sign", cur.S("sign")).Set("DecimalNumbers", cur.I("decimalNumbers"));
            e.Set("AmmountStr", J.Money(money, cur)).Set("FinalAmmountStr", J.Money(money, cur));
            var cat = s.Masters("Category").FirstOrDefault(c => c.I("id") == e.I("CategoryId"));
            var pay = s.Masters("PaymentType").FirstOrDefault(p => p.I("id") == e.I("PaymentTypeId"));
            e.Set("Category", cat?.S("name")).Set("PaymentType", pay?.S("name")).Set("IsRepayable", pay?.B("isRepayable"));
            // Card transactions arrive on the bank-reconcilable payment types: an expense paid with one can be merged with them.
            e.Set("IsRealTimeReconcilable", pay?.B("isReconcilable") == true);
            var complete = e.T("Date") != null && e.D("Ammount") != null && cat != null && pay != null;
            e.Set("State", complete ? 80 : e.S("ImagePath") != null ? 65 : 66);
            foreach (var list in new[] { "DynamicFieldValues", "AttachedImages", "CustomVATRateAmounts", "ConciliatedWithBankMovementsExternalIds", "Alerts" })
            {
                if (!(e.G(list) is JArray))
                {
                    e.Set(list, new JArray());
                }
            }
            if (e.T("Date") == null)
            {
                // Date is not nullable in the app's model: no date is sent as no property.
                e.Property("Date", StringComparison.OrdinalIgnoreCase)?.Remove();
            }
            foreach (var flag in new[] { "IsRemoved", "HasAlerts", "NeedReceipt", "IsJustificant", "BankMovementConciliated", "IsTip", "RejectedFromReport", "HasAssociatedTip", "IsBankinterConciliation", "IsRealTimeReconcilable", "TransactionCanceled" })
            {
                e.Set(flag, e.B(flag));
            }
            e.Set("ExpenseOriginId", e.I("ExpenseOriginId") ?? 2).Set("RepositoryId", e.S("RepositoryId"));
            s.Touch(e);
        }

        /// <summary>
        /// The per-diem body as an expense: Reason, Description and the day items become the expense's fields. The amount
        /// is the items' sum with the policy's rules: a type 1 rule matching the start time reduces the first day, a type 2
        /// rule matching the end time the last day (a one-day claim counts as its last day).
        /// </summary>
        private static JObject PerDiem(Store s, JObject body)
        {
            var e = (JObject)body.DeepClone();
            e.Set("Provider", body.S("Reason")).Set("Notes", body.S("Description")).Set("Date", body.G("StartDate"));
            DateTime? start = body.T("StartDate"), end = body.T("EndDate");
            var policy = s.Masters("PerDiem").FirstOrDefault(x => x.A("Destinations").Cast<JObject>().Any(d => d.I("Id") == body.I("PerDiemPolicyDestinationId")));
            decimal Percentage(int type, DateTime? at)
            {
                var rule = policy?.A("Rules").Cast<JObject>().FirstOrDefault(x => ((JObject)x.G("RuleType"))?.I("Id") == type && at != null
                    && TimeSpan.TryParse(x.S("Threshold"), CultureInfo.InvariantCulture, out var limit)
                    && (x.S("Operator") == "<" ? at.Value.TimeOfDay <= limit : x.S("Operator") == ">" && at.Value.TimeOfDay >= limit));
                return rule?.D("Percentage") ?? 100;
            }
            var days = body.A("ExpensePerDiemItems").Cast<JObject>().GroupBy(i => i.T("Date")?.Date).Select(g => new { Day = g.Key, Sum = g.Sum(i => i.D("Amount") ?? 0) });
            e.Set("Ammount", days.Sum(d => d.Day == end?.Date ? d.Sum * Percentage(2, end) / 100
                : d.Day == start?.Date ? d.Sum * Percentage(1, start) / 100 : d.Sum));
            e.Set("PerDiem", new JObject
            {
                ["StartDate"] = body.G("StartDate"), ["EndDate"] = body.G("EndDate"),
                ["PolicyDestinationId"] = body.I("PerDiemPolicyDestinationId"), ["Items"] = body.A("ExpensePerDiemItems")
            });
            foreach (var n in new[] { "Reason", "Description", "ExpensePerDiemItems", "PerDiemPolicyDestinationId", "StartDate", "EndDate" })
            {
                e.Property(n, StringComparison.OrdinalIgnoreCase)?.Remove();
            }
            return e;
        }

        private static bool PerDiemValid(Store s, JObject e, int type)
        {
            if (type != 6)
            {
                return true;
            }
            var p = (JObject)e["PerDiem"];
            var destinations = s.Masters("PerDiem").SelectMany(x => x.A("Destinations")).Cast<JObject>();
            return destinations.Any(d => d.I("Id") == p.I("PolicyDestinationId")) && p.T("EndDate") >= p.T("StartDate");
        }

        private static Res Create(Req r, JObject body, int type)
        {
            var s = r.Store;
            var seed = body.S("RepositoryId");
            var e = seed == null ? null : Mine(r).FirstOrDefault(x => x.S("RepositoryId") == seed && !x.B("IsRemoved"));
            if (e != null)
            {
                // The same seed again (a retry): answer with what is already stored.
                return Res.Ok(ExpenseResponse(s, e, true, type));
            }
            e = new JObject { ["ExternalId"] = s.NewId().ToString(), ["ExpenseTypeId"] = type, ["ExpenseOriginId"] = 2 };
            e.Apply(body, NotFromBody);
            if (type == 6)
            {
                e.Set("CategoryId", e.I("CategoryId") ?? r.User.I("PerDiemCategoryId")).Set("PaymentTypeId", e.I("PaymentTypeId") ?? r.User.I("PaymentTypeId"));
            }
            if (!PerDiemValid(s, e, type))
            {
                return Res.Ok(new { ExternalId = (string)null, ErrorResponse = (int?)null, CustomMessage = "Per-diem destination or dates are not valid" }, 400);
            }
            var added = SetReport(s, e, body.I("ReportId"), r.Uid);
            Conciliate(r, e, body);
            EnrichExpense(s, e, r.User);
            s.List("Expenses").Add(e);
            TouchReport(s, e.I("ReportId"));
            return Res.Ok(ExpenseResponse(s, e, added, type));
        }

        private static Res Update(Req r, JObject body, int type)
        {
            var s = r.Store;
            var e = FindExpense(r, body.S("ExternalId"));
            if (e == null)
            {
                return Res.NotFound;
            }
            var owner = s.User(e.I("_Owner") ?? 0);
            var reviewing = owner.I("Id") != r.Uid;
            if (!reviewing && Locked(s, e))
            {
                // Accepted, not applied: the expense sits in a report that is under review or approved.
                var locked = ExpenseResponse(s, e, true, type);
                locked["CanUpdateInRecoveredReport"] = false;
                return Res.Ok(locked, 203);
            }
            var next = (JObject)e.DeepClone();
            next.Apply(body, NotFromBody);
            if (!PerDiemValid(s, next, type))
            {
                return Res.Ok(new { ExternalId = e.S("ExternalId"), ErrorResponse = (int?)null, CustomMessage = "Per-diem destination or dates are not valid" }, 400);
            }
            e.Apply(next);
            var oldReport = e.I("ReportId");
            var added = reviewing || SetReport(s, e, body.I("ReportId"), owner.I("Id") ?? 0);
            Conciliate(r, e, body);
            EnrichExpense(s, e, owner);
            TouchReport(s, oldReport);
            TouchReport(s, e.I("ReportId"));
            return Res.Ok(ExpenseResponse(s, e, added, type));
        }

        private static JObject ExpenseResponse(Store s, JObject e, bool added, int type)
        {
            var o = new JObject
            {
                ["ExternalId"] = e.S("ExternalId"),
                ["ReportRuleResponse"] = new JObject { ["ReportId"] = e.I("ReportId") ?? 0, ["Added"] = added, ["PaymentTypeId"] = e.I("PaymentTypeId") ?? 0, ["CategoryId"] = e.I("CategoryId") ?? 0 },
                ["NewFavouriteValues"] = new JArray(),
                ["HasAssociatedTip"] = e.B("HasAssociatedTip"),
                ["ReconciliationValuesResponse"] = new JObject { ["Date"] = e.G("Date")?.DeepClone(), ["Amount"] = e.D("Ammount"), ["CurrencyId"] = e.I("CurrencyId") },
                ["CanUpdateInRecoveredReport"] = true,
                ["OriginalBPOValuesResponse"] = null,
                ["RemoveExpenseAfterExtractReportReview"] = false,
                ["ReportId"] = e.I("ReportId"),
                ["ErrorResponse"] = null,
                ["CustomMessage"] = null
            };
            if (type == 5)
            {
                // Ammount stays the distance the app keeps; AmmountStr is the money, without the sign (the app adds it).
                o["Provider"] = e.S("Provider");
                o["Ammount"] = e.D("Ammount");
                o["AmmountStr"] = e.S("AmmountStr");
                o["CurrencyId"] = e.I("CurrencyId");
            }
            return o;
        }

        /// <summary>Moves the expense into the requested report if that report is the owner's and still editable.</summary>
        private static bool SetReport(Store s, JObject e, int? reportId, int owner)
        {
            if (reportId == e.I("ReportId"))
            {
                return true;
            }
            if (Locked(s, e))
            {
                return false;
            }
            var report = Report(s, reportId);
            var ok = reportId == null || (report != null && report.I("_Owner") == owner && Editable(report));
            e.Set("ReportId", ok ? reportId : null);
            if (ok && reportId != null)
            {
                e.Set("AddedReportDate", s.Now());
            }
            return ok;
        }

        /// <summary>Links the expense to the bank movements named in the body and takes their values.</summary>
        private static void Conciliate(Req r, JObject e, JObject body)
        {
            var ids = body.A("ConciliatedBankMovements").Select(t => (string)t).Where(t => t != null).ToList();
            var movements = ids.Select(id => FindExpense(r, id)).Where(m => m != null && m != e).ToList();
            if (movements.Count == 0)
            {
                if (body.G("ConciliatedBankMovements") is JArray)
                {
                    // An empty list undoes the reconciliation: the movements it had are pending again.
                    foreach (var m in e.A("ConciliatedWithBankMovementsExternalIds").Select(t => FindExpense(r, (string)t)).Where(m => m != null))
                    {
                        r.Store.Touch(m.Set("BankMovementConciliated", false));
                    }
                    e.Set("ConciliatedWithBankMovementsExternalIds", new JArray());
                }
                return;
            }
            e.Set("ConciliatedWithBankMovementsExternalIds", new JArray(movements.Select(m => m.S("ExternalId"))));
            e.Set("Date", movements[0].G("Date")?.DeepClone()).Set("Ammount", movements[0].D("Ammount")).Set("CurrencyId", movements[0].I("CurrencyId"));
            e.Set("ReportId", e.I("ReportId") ?? movements[0].I("ReportId"));
            foreach (var m in movements)
            {
                m.Set("BankMovementConciliated", true).Set("NeedReceipt", false);
                r.Store.Touch(m);
            }
        }

        private static byte[] Base64(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return null;
            }
            var comma = text.StartsWith("data:") ? text.IndexOf(',') : -1;
            var bytes = new byte[text.Length];
            return Convert.TryFromBase64String(text.Substring(comma + 1), bytes, out var n) && n > 0 ? bytes.Take(n).ToArray() : null;
        }

        private static Res UploadExpense(Req r, string seed, string image, JObject body)
        {
            var s = r.Store;
            var bytes = Base64(image);
            if (bytes == null || string.IsNullOrEmpty(seed))
            {
                return Res.Empty(417);
            }
            var user = r.User;
            if ((user.I("TotalCredits") ?? 0) > 0 && (user.I("AvailableCredits") ?? 0) <= 0)
            {
                return Res.Empty(412);
            }
            var hash = Convert.ToHexString(SHA256.HashData(bytes));
            if (Mine(r).Any(x => !x.B("IsRemoved") && x.S("_ImageHash") == hash && x.S("RepositoryId") != seed))
            {
                return Res.Empty(409);
            }
            var e = Mine(r).FirstOrDefault(x => x.S("RepositoryId") == seed && !x.B("IsRemoved"));
            if (e == null)
            {
                e = new JObject { ["ExternalId"] = s.NewId().ToString(), ["RepositoryId"] = seed, ["ExpenseTypeId"] = bytes[0] == '%' ? 2 : 1, ["ExpenseOriginId"] = 2 };
                s.List("Expenses").Add(e);
            }
            if (body != null)
            {
                e.Apply(body, NotFromBody);
                SetReport(s, e, body.I("ReportId"), r.Uid);
                Conciliate(r, e, body);
            }
            e.Set("ImagePath", r.Base + "files/" + s.StoreFile(bytes)).Set("_ImageHash", hash).Set("RepositoryId", seed);
            EnrichExpense(s, e, user);
            TouchReport(s, e.I("ReportId"));
            if ((user.I("TotalCredits") ?? 0) > 0)
            {
                user.Set("AvailableCredits", user.I("AvailableCredits") - 1).Set("Updatedat", s.Now());
            }
            return Res.Ok(new
            {
                ExternalId = e.S("ExternalId"), RepositoryId = seed, ImagePath = e.S("ImagePath"), Credits = user.I("TotalCredits") ?? 0,
                AvailableCredits = user.I("AvailableCredits") ?? 0, CurrencyId = e.I("CurrencyId") ?? 0, ReportId = e.I("ReportId") ?? 0
            });
        }

        private static JObject Attach(Req r)
        {
            var bytes = Base64(r.Obj.S("image"));
            if (bytes == null)
            {
                return null;
            }
            var id = r.Store.NewId();
            var a = new JObject { ["Id"] = id, ["RepositoryId"] = r.Obj.S("repositoryId"), ["ImagePath"] = r.Base + "files/" + r.Store.StoreFile(bytes), ["_Owner"] = r.Uid };
            r.Store.List("AttachedImages").Add(a);
            return a;
        }
    }
}
