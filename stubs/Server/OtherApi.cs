// Stand-in for the company's mobile API: masters, dynamic fields, custom VAT, profile and delegation, notifications
// and advances (ref/api-endpoints.md §2.2–2.7). Advance states are AdvanceStatusEnum: 1 Requested, 2 Current (approved;
// the only state the app lets its owner link to a report), 3 Rejected, 4 Liquidated. The app has no call that approves an advance (the company does that elsewhere), so the
// stand-in adds PUT Api/Advance/Approve|Reject?advanceId=&reason= for the workflow's approver.
using Newtonsoft.Json.Linq;

namespace Galdetec.StandIn
{
    public static partial class Api
    {
        public static void MapOthers(WebApplication app, Store s)
        {
            void R(string verb, string pattern, Func<Req, Res> f) => StandInServer.Route(app, s, verb, pattern, f);
            Res List(IEnumerable<JObject> items) => Res.Ok(items.Select(J.Out));
            Res Masters(string name, string since) => List(s.Since(s.Masters(name), since));

            // Masters
            R("GET", "Api/Masters/Language", r => Masters("Language", null));
            R("GET", "Api/Masters/Route", r => Masters("Route", r.Q("UpdatedAt")));
            R("GET", "Api/Masters/MileageGroup", r => Masters("MileageGroup", r.Q("UpdatedAt")));
            R("GET", "Api/Masters/Currency", r => Masters("Currency", r.Q("UpdatedAt")));
            R("GET", "Api/v3/Masters/Category", r => Masters("Category", r.Q("UpdatedAt")));
            R("GET", "Api/v3/Masters/CategoryToReview", r => Masters("Category", null));
            R("GET", "Api/v2/Masters/PaymentType", r => Masters("PaymentType", r.Q("UpdatedAt")));
            R("GET", "Api/v2/Masters/PaymentTypeToReview", r => Masters("PaymentType", null));
            R("POST", "Api/v3/Masters/Workflow", r =>
            {
                var known = r.Obj.A("WorkflowIds").Select(t => J.Int(t.ToString())).ToList();
                var changed = s.Since(s.Masters("Workflow"), r.Q("UpdatedAt")).Concat(s.Masters("Workflow").Where(w => !known.Contains(w.I("Id"))));
                var gone = known.Where(id => s.Master("Workflow", id) == null).Select(id => new JObject { ["Id"] = id, ["IsRemoved"] = true, ["UpdatedAt"] = s.Now() });
                return List(changed.Distinct().Concat(gone));
            });
            R("GET", "Api/Masters/Workflow/Filtered", r => List(s.Masters("Workflow").Where(w => (w.S("Name") ?? "").Contains(r.Q("filter") ?? "", StringComparison.OrdinalIgnoreCase))));
            R("GET", "Api/Masters/ReportRule", r => Masters("ReportRule", r.Q("UpdatedAt")));
            R("GET", "Api/Masters/Project", r => Masters("Project", r.Q("UpdatedAt")));
            R("GET", "Api/Masters/ProjectsToReview", r => Masters("Project", null));
            R("GET", "Api/Masters/Resource", r =>
            {
                var all = (JObject)s.Seed["Resources"];
                var texts = all[r.Q("code") ?? ""] as JObject ?? (JObject)all[s.Company.S("Language")];
                var items = texts.Properties().Select(p => new JObject { ["Key"] = p.Name, ["Value"] = p.Value, ["UpdatedAt"] = s.Started, ["IsRemoved"] = false });
                return List(s.Since(items, r.Q("updatedat")));
            });
            R("GET", "Api/Masters/v2/PerDiem", r => Masters("PerDiem", r.Q("updatedAt")));
            R("GET", "Api/Masters/v2/PerDiemToReview", r => Masters("PerDiem", null));
            R("GET", "Api/Masters/CustomVATRates", r => Masters("CustomVATRate", null));

            // Dynamic fields
            R("GET", "Api/Masters/DynamicField", r => List(s.Since(s.Masters("DynamicField"), r.Q("UpdatedAt")).Where(f => f.I("entityType") == J.Int(r.Q("TypeEntityCustomField")))));
            R("GET", "Api/Masters/DynamicFieldItem", r => Masters("DynamicFieldItem", r.Q("UpdatedAt")));
            R("GET", "Api/Masters/DynamicFieldsToReview", r => List(s.Masters("DynamicField").Where(f => f.I("entityType") == 1)));
            R("GET", "Api/Masters/DynamicFieldItemsToReview", r => Masters("DynamicFieldItem", null));
            R("GET", "Api/v2/Masters/Item", r =>
            {
                var text = r.Q("Value") ?? "";
                var node = s.Masters("NestedNode").FirstOrDefault(n => n.I("NextParentNodeId") == J.Int(r.Q("NestedCustomFieldNodeId")));
                var items = s.Masters("DynamicFieldItem").Where(i => i.I("dynamicFieldId") == J.Int(r.Q("DynamicFieldId")) && !i.B("IsRemoved")
                        && ((i.S("name") ?? "").Contains(text, StringComparison.OrdinalIgnoreCase) || (i.S("codeValue") ?? "").Contains(text, StringComparison.OrdinalIgnoreCase))
                        && (node == null || node.A("ItemsToShow").Any(t => (int)t == i.I("id"))))
                    .OrderBy(i => i.I("order")).ToList();
                return Res.Ok(new { HasMoreItems = items.Count > 20, Items = items.Take(20).Select(J.Out) });
            });
            R("GET", "Api/Masters/Nested/NextChildNode", r =>
            {
                var field = J.Int(r.Q("NestedCustomFieldId"));
                if (!s.Masters("NestedNode").Any(n => n.I("NestedCustomFieldId") == field))
                {
                    return Res.NotFound;
                }
                var next = s.Masters("NestedNode").FirstOrDefault(n => n.I("NestedCustomFieldId") == field && n.I("ParentNodeId") == J.Int(r.Q("ParentNodeId")) && n.I("SelectedValueId") == J.Int(r.Q("SelectedValueId")));
                return Res.Ok(new { NextCustomfieldId = next?.I("NextCustomfieldId") ?? 0, NextParentNodeId = next?.I("NextParentNodeId") ?? 0, ItemsToShow = next?.A("ItemsToShow") ?? new JArray(), UpdatedAt = s.Started, IsRemoved = false });
            });

            // Profile and delegation
            R("GET", "Api/Report/RecoverReportConfig", r => Res.Ok(s.Company["RecoverReportOptions"]));
            R("GET", "Api/Profile/Theme", r => Res.Ok(s.Seed["Theme"]));
            R("GET", "Api/Profile", r =>
            {
                var delegations = Delegations(s, r.Uid).ToList();
                return Res.Ok(r.User.Out().Set("RealUtcReference", DateTime.UtcNow).Set("DelegationActive", delegations.Count > 0)
                    .Set("UsersToDelegate", new JArray(delegations.Select(d => new JObject { ["UserId"] = s.User(d.I("ImpersonatedUserId") ?? 0).I("IdMaster"), ["DelegationType"] = d.I("DelegationType") }))));
            });
            R("PUT", "Api/Profile", r => ProfileChange(r, "CurrencyId", s.Master("Currency", J.Int(r.Q("currencyId"))) == null ? null : J.Int(r.Q("currencyId"))));
            R("PUT", "Api/Profile/DefaultPaymentMethod", r => ProfileChange(r, "PaymentTypeId", s.Masters("PaymentType").Any(p => p.I("id") == J.Int(r.Q("defaultPaymentMethod"))) ? J.Int(r.Q("defaultPaymentMethod")) : null));
            R("PUT", "Api/Profile/EULAAccepted", r => ProfileChange(r, "EULAAccepted", bool.TryParse(r.Q("EULAAccepted"), out var b) ? b : null));
            R("GET", "Api/Profile/ImpersonatedUser", r => Res.Ok(Delegations(s, r.Actor.I("Id") ?? 0).Select(d =>
            {
                var target = s.User(d.I("ImpersonatedUserId") ?? 0);
                return new JObject
                {
                    ["externalId"] = d.I("Id"), ["impersonatorUserId"] = r.Actor.I("Id"), ["impersonatedUserId"] = target.I("Id"), ["impersonatedGaldetecUserId"] = target.I("IdMaster"),
                    ["name"] = target.S("UserName"), ["userGroup"] = target.A("UserGroup"), ["companyName"] = s.Company.S("Name"),
                    ["isCrossEnvironmentDelegation"] = false, ["UpdatedAt"] = s.Started, ["IsRemoved"] = false
                };
            })));
            R("GET", "Api/Profile/UsersToDelegate", r => Res.Ok(Delegations(s, J.Int(r.Q("userId")) ?? 0).Select(d => new
            {
                ProfileId = J.Int(r.Q("userId")), UserId = s.User(d.I("ImpersonatedUserId") ?? 0).I("IdMaster"), DelegationType = d.I("DelegationType")
            })));
            R("POST", "Api/User/ZendeskTicket", r => Ticket(r, "Ticket"));
            R("POST", "Api/User/Feedback", r => Ticket(r, "Feedback"));
            R("GET", "Api/Profile/CustomCompanyInternalInformation", r =>
            {
                var info = (JObject)s.Company["InternalInformation"];
                return Res.Ok(info.S(r.Q("cultureInfoCode") ?? "") ?? info.S(s.Company.S("Language")));
            });

            // Notifications
            R("POST", "Api/NotificationFCM", r =>
            {
                s.List("Devices").RemoveAll(d => d.S("deviceId") == r.Obj.S("deviceId"));
                s.List("Devices").Add(((JObject)r.Obj.DeepClone()).Set("_Owner", r.Uid));
                return Res.Empty();
            });
            R("POST", "Api/Notification/UnRegister", r =>
            {
                s.List("Devices").RemoveAll(d => d.S("deviceId") == r.Obj.S("deviceId"));
                return Res.Empty();
            });
            R("PUT", "Api/Notification", r =>
            {
                var n = s.List("Notifications").FirstOrDefault(x => x.I("_Owner") == r.Uid && x.I("id") == r.Obj.I("Id"));
                if (n == null)
                {
                    return Res.NotFound;
                }
                s.Touch(n.Set("isRead", r.Obj.B("IsRead")).Set("isArchive", r.Obj.B("IsArchive")));
                return Res.Empty();
            });
            R("GET", "Api/Notification", r => List(s.Since(s.List("Notifications").Where(n => n.I("_Owner") == r.Uid), r.Q("UpdatedAt"), r.Q("isFirstSync"))));

            // Advances
            R("GET", "Api/Advance", r => List(s.Since(s.List("Advances").Where(a => a.I("_Owner") == r.Uid), r.Q("updatedAt"), r.Q("isFirstSync"))));
            R("GET", "Api/Advance/AdvanceById", r =>
            {
                var a = s.List("Advances").FirstOrDefault(x => x.I("advanceId") == J.Int(r.Q("advanceId")));
                return a != null && (a.I("_Owner") == r.Uid || s.Approvers(a.I("workflowId")).Contains(r.Uid)) ? Res.Ok(a.Out()) : Res.NotFound;
            });
            R("POST", "Api/Advance", r =>
            {
                var b = r.Obj;
                var a = b.S("seed") == null ? null : s.List("Advances").FirstOrDefault(x => x.I("_Owner") == r.Uid && x.S("seed") == b.S("seed") && !x.B("IsRemoved"));
                if (a == null)
                {
                    var id = s.NewId();
                    a = new JObject { ["advanceId"] = id, ["externalId"] = id.ToString(), ["advanceDetailId"] = id, ["userId"] = r.Uid, ["_Owner"] = r.Uid, ["seed"] = b.S("seed"), ["requestDate"] = s.Now(), ["IsRemoved"] = false };
                    var error = ApplyAdvance(s, a, b, r.User);
                    if (error != null)
                    {
                        return Res.Ok(new { ExternalId = 0, ErrorResponse = (int?)null, CustomMessage = error }, 400);
                    }
                    s.List("Advances").Add(a);
                }
                return Res.Ok(new { ExternalId = a.I("advanceId"), ErrorResponse = (int?)null, CustomMessage = (string)null });
            });
            R("PUT", "Api/Advance", r =>
            {
                var a = s.List("Advances").FirstOrDefault(x => x.I("_Owner") == r.Uid && x.I("advanceId") == r.Obj.I("advanceId") && !x.B("IsRemoved"));
                if (a == null)
                {
                    return Res.NotFound;
                }
                var oldReport = a.I("reportId");
                var report = Report(s, r.Obj.I("reportId"));
                a.Set("reportId", report != null && report.I("_Owner") == r.Uid ? report.I("ExternalId") : null);
                a.Set("dynamicFieldValues", r.Obj.A("dynamicFieldValues"));
                if (a.I("statusId") is 0 or 3)
                {
                    var error = ApplyAdvance(s, a, r.Obj, r.User);
                    if (error != null)
                    {
                        return Res.Ok(new { ExternalId = a.I("advanceId"), ErrorResponse = (int?)null, CustomMessage = error }, 400);
                    }
                }
                s.Touch(a);
                TouchReport(s, oldReport);
                TouchReport(s, a.I("reportId"));
                return Res.Ok(new { ExternalId = a.I("advanceId"), ErrorResponse = (int?)null, CustomMessage = (string)null });
            });
            R("PUT", "Api/Advance/Approve", r => DecideAdvance(r, true));
            R("PUT", "Api/Advance/Reject", r => DecideAdvance(r, false));
        }

        public static IEnumerable<JObject> Delegations(Store s, int userId) =>
            (s.Seed["Delegations"] ?? new JArray()).Children<JObject>().Where(d => d.I("ImpersonatorUserId") == userId && s.User(d.I("ImpersonatedUserId") ?? 0) != null);

        private static Res ProfileChange(Req r, string field, object value)
        {
            if (value == null)
            {
                return Res.Empty(400);
            }
            r.User.Set(field, value).Set("Updatedat", r.Store.Now());
            return Res.Empty();
        }

        private static Res Ticket(Req r, string kind)
        {
            r.Store.List("Tickets").Add(new JObject
            {
                ["Kind"] = kind, ["email"] = r.Q("email"), ["subject"] = r.Q("subject"), ["comments"] = r.Q("comments"),
                ["source"] = r.Q("source"), ["feedback"] = r.Q("feedback"), ["_Owner"] = r.Uid, ["UpdatedAt"] = r.Store.Now()
            });
            return Res.Ok(new { IsSucess = true, Message = kind + " received", ReponseData = (object)null, CallBack = (string)null });
        }

        /// <summary>Takes the request fields of an AdvanceToApi body; returns an error text when it cannot be requested.</summary>
        private static string ApplyAdvance(Store s, JObject a, JObject b, JObject user)
        {
            var workflow = b.I("workflowId") ?? user.I("DefaultAdvanceWorkflowId");
            var amount = b.D("amount");
            if (s.Approvers(workflow).Count == 0)
            {
                return "The advance needs a workflow with an approver";
            }
            if (amount > user.D("AdvanceMaxAmount"))
            {
                return "The amount is above the maximum for an advance";
            }
            var cur = s.Currency(user, b.I("currencyId"));
            var money = new JObject { ["currencyId"] = cur.I("id"), ["amount"] = amount };
            a.Set("name", b.S("reason")).Set("totalAmount", amount ?? 0).Set("currencyId", cur.I("id")).Set("sign", cur.S("sign")).Set("decimalNumbers", cur.I("decimalNumbers"));
            a.Set("ammount", J.Money(amount, cur) + " " + cur.S("sign")).Set("amountStr", J.Money(amount, cur));
            a.Set("statusId", 1).Set("workflowId", workflow).Set("stepId", 0).Set("pickUpDate", b.G("pickupDate")).Set("comments", b.S("comments"));
            a.Set("daysTrip", b.I("travelDays")).Set("rejectReason", null).Set("reportId", b.I("reportId")).Set("dynamicFieldValues", b.A("dynamicFieldValues"));
            a.Set("currencies", amount == null ? new JArray() : new JArray(new JObject
            {
                ["advanceForeignExchangeId"] = s.NewId(), ["active"] = true, ["exchangeRate"] = b.D("exchangeRate") ?? 1,
                ["base"] = money, ["source"] = money.DeepClone(), ["target"] = money.DeepClone()
            }));
            s.Touch(a);
            return null;
        }

        private static Res DecideAdvance(Req r, bool approve)
        {
            var s = r.Store;
            var a = s.List("Advances").FirstOrDefault(x => x.I("advanceId") == J.Int(r.Q("advanceId") ?? r.Obj.S("advanceId")) && !x.B("IsRemoved"));
            var approvers = s.Approvers(a?.I("workflowId"));
            var step = a?.I("stepId") ?? 0;
            if (a == null || a.I("statusId") != 1 || step >= approvers.Count || approvers[step] != r.Uid)
            {
                return Message("The advance is not waiting for your approval", 409);
            }
            var id = a.I("advanceId") ?? 0;
            if (!approve)
            {
                s.Touch(a.Set("statusId", 3).Set("rejectReason", r.Q("reason") ?? r.Obj.S("reason")));
                s.Notify(a.I("_Owner") ?? 0, "AdvanceRejected", "Advance rejected", a.S("name"), $"{r.User.S("UserName")} rejected {a.S("name")}: {a.S("rejectReason")}", id, "AdvanceId");
            }
            else if (step + 1 < approvers.Count)
            {
                s.Touch(a.Set("stepId", step + 1));
            }
            else
            {
                s.Touch(a.Set("statusId", 2).Set("stepId", null));
                s.Notify(a.I("_Owner") ?? 0, "AdvanceApproved", "Advance approved", a.S("name"), $"{r.User.S("UserName")} approved {a.S("name")}", id, "AdvanceId");
            }
            TouchReport(s, a.I("reportId"));
            return Message(null);
        }
    }
}
