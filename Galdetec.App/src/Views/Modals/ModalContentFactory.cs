/*
 * Builds the Xamarin.Forms layout shown inside a modal from a modal kind, choosing an image name,
 * title, body and buttons and passing them to a template view. Two switch methods map the floating
 * and full-screen modal enums to content. Most floating cases go through GenerateFloatingContent,
 * which wraps non-empty strings in ModalItemProperty objects for a GenericModal. Entry forms,
 * feedback, card-transaction and signature modals have their own builders. Each button carries its
 * command as a plain string, often taken with nameof from a view model, and common buttons are
 * static fields shared by every modal built.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using AutoMapper;
using Galdetec.App.ViewModels;
using Galdetec.App.Enum;
using Galdetec.App.Helpers;
using Galdetec.App.Resources;
using Galdetec.App.Views.Modals.Template;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Galdetec.App.Views.Modals
{
    /// <summary>
    /// Holds no instance state. Everything it keeps lives in the static fields at the end, which
    /// are set up when the type is first initialized.
    /// </summary>
    public static class ModalContentFactory
    {
        /// <summary>
        /// Only some cases read liveInfo: the three VAT help cases, RejectedReportReason,
        /// ReportWithNotConfimedCardTransactions and ElectronicSignature. Every other case ignores
        /// it, so callers can leave it null there.
        /// </summary>
        public static Layout SwitchFloatingModal(FloatingModalTypeEnum modalType, string liveInfo = null)
        {
            switch (modalType)
            {
                case FloatingModalTypeEnum.ReportProblem:
                    return GenerateModalReportProblem();
                // The request, approve and reject cases build the same entry form from the shared
                // email and comment fields. Only the action button differs. The request button
                // alone also sets a StyleId.
                case FloatingModalTypeEnum.RequestApproveReport:
                    ModalItemProperty _requestProperty = new ModalItemProperty()
                    {
                        Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_RequestAproval),
                        Style = "E8.4",
                        Command = nameof(ReportViewModel.SendReportCommand),
                        StyleId = "requestApprovalButton"
                    };
                    // The title slot gets null, so this form starts directly with the email label
                    // and entry, followed by the comment label and editor.
                    return new EntryAndEditorModalTemplate(null, _emailLabel, _emailEntry, _commentLabel, _commentEditor, _requestProperty);
                case FloatingModalTypeEnum.ApprovalReport:
                    ModalItemProperty _approveProperty = new ModalItemProperty()
                    {
                        Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_Aproval),
                        Style = "E8.4",
                        Command = nameof(ReportToReviewViewModel.ApproveReportCommand)
                    };
                    return new EntryAndEditorModalTemplate(null, _emailLabel, _emailEntry, _commentLabel, _commentEditor, _approveProperty);
                case FloatingModalTypeEnum.RejectReport:
                    ModalItemProperty _rejectProperty = new ModalItemProperty()
                    {
                        Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_Reject),
                        Style = "E8.4",
                        Command = nameof(ReportToReviewViewModel.RejectReportCommand)
                    };
                    return new EntryAndEditorModalTemplate(null, _emailLabel, _emailEntry, _commentLabel, _commentEditor, _rejectProperty);
                case FloatingModalTypeEnum.FeedBack:
                    return GenerateModalFeedback();
                case FloatingModalTypeEnum.SubmitReport:
                    // The two subtitle literals are joined with a single space. For example,
                    // "Sent" and "for approval" give "Sent for approval".
                    return GenerateFloatingContent("modal_sent", LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_SubmitReportTitle),
                                                   $"{LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_SubmitReportSubTitle)} {LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_SubmitReportSubTitle2)}",
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.SubmitProblem:
                    return GenerateFloatingContent("modal_thankyou", LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_Thank),
                                                   $"{LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_ThankSubTitle)} {LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_ThankSubTitle2)}",
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.SubmitFeedBack:
                    return GenerateFloatingContent("modal_happy_face", $"{LiteralsHelper.GetLiteral(Constants.Literals.SubmitFeedBack_Title)} {LiteralsHelper.GetLiteral(Constants.Literals.SubmitFeedBack_Title2)}",
                                                   $"{LiteralsHelper.GetLiteral(Constants.Literals.SubmitFeedBack_SubTitle)} {LiteralsHelper.GetLiteral(Constants.Literals.SubmitFeedBack_SubTitle2)}",
                                                   new List<ModalItemProperty> { _storeButton });
                case FloatingModalTypeEnum.ImageSourceSelector:
                    // With no image, title or body, these selectors show only buttons, in list
                    // order. The two variants below are the same list with the gallery or manual
                    // button left out.
                    return GenerateFloatingContent(buttons: new List<ModalItemProperty> { _takePictureButton, _galleryButton, _manualButton });
                case FloatingModalTypeEnum.ImageSourceSelectorWithoutGallery:
                    return GenerateFloatingContent(buttons: new List<ModalItemProperty> { _takePictureButton, _manualButton });
                case FloatingModalTypeEnum.ImageSourceSelectorWithoutManual:
                    return GenerateFloatingContent(buttons: new List<ModalItemProperty> { _takePictureButton, _galleryButton });
                // Each upload and OCR alert has the same shape: the "modal_no_read" image, no
                // title, one localized body and the shared accept button.
                case FloatingModalTypeEnum.AlertMessageReportUploadFailed:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.AlertMessage_ReportUploadFailed),
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.AlertMessageExpenseUploadFailed:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.AlertMessage_ExpenseUploadFailed),
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.AlertMessageIncompleteOCR:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.ExpensePage_InfoErrorLecturaOCR),
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.AlertMessageIncompleteDigitalExpense:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.ExpensePage_InfoErrorLecturaDigitalExpense),
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.AlertMessageNeedMetadata:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.ExpensePage_InfoNeedMetadata),
                                                   new List<ModalItemProperty> { _acceptButton });
                // The create and edit overlap alerts differ in their body literal. The edit
                // version also adds an undo button after the other two.
                case FloatingModalTypeEnum.AlertCreateReportOverlapPeriods:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.NewReportPage_EditHeader),
                                                   new List<ModalItemProperty> { _showReportSamePeriodButton, _editPeriodButton });
                case FloatingModalTypeEnum.AlertEditReportOverlapPeriods:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.EditReportPage_EditHeader),
                                                   new List<ModalItemProperty> { _showReportSamePeriodButton, _editPeriodButton, _undoPeriodButton });
                // liveInfo comes before the help text, separated by a carriage return and line
                // feed. With liveInfo "21%" the body becomes "21%\r\n" followed by the literal. A
                // null liveInfo interpolates as empty, so the body then starts with the line
                // break.
                case FloatingModalTypeEnum.HelpMultipleDefaultRates:
                    return GenerateFloatingContent(_interrogation_sign, null,
                                                   $"{liveInfo}\r\n{LiteralsHelper.GetLiteral(Constants.Literals.InternationalVAT_InfoDefaultRate)}",
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.HelpMultipleNoDefaultRates:
                    return GenerateFloatingContent(_interrogation_sign, null,
                                                   $"{liveInfo}\r\n{LiteralsHelper.GetLiteral(Constants.Literals.InternationalVAT_InfoNotDefaultRate)}",
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.HelpUniqueRate:
                    return GenerateFloatingContent(_interrogation_sign, null,
                                                   $"{liveInfo}\r\n{LiteralsHelper.GetLiteral(Constants.Literals.InternationalVAT_InfoRate)}",
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.ErrorOnSaveImage:
                    return GenerateFloatingContent(_modal_no_read, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.SavedExpensePage_ErrorOnSaveImage),
                                                   new List<ModalItemProperty> { _acceptButton });
                // Passing a null image means GenerateFloatingContent creates no image property, so
                // this modal has only text and a button.
                case FloatingModalTypeEnum.DynamicFieldBlockedByTip:
                    return GenerateFloatingContent(null, null,
                                                   LiteralsHelper.GetLiteral(Constants.Literals.Modal_BlockTipFields_BodyContentInfo),
                                                   new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.RejectedReportReason:
                    // The whole body is liveInfo. If liveInfo is null or empty,
                    // GenerateFloatingContent drops the body, leaving only the accept button.
                    return GenerateFloatingContent(buttons: new List<ModalItemProperty> { _acceptButton }, body: liveInfo);
                case FloatingModalTypeEnum.InvalidCertificate:
                    // The body here comes straight from AppResources rather than through
                    // LiteralsHelper. The only button is the shared retry button.
                    return GenerateFloatingContent("wifi_alert", null, AppResources.MobileSecurity_CertificatePinning, new List<ModalItemProperty> { _retryButton });
                case FloatingModalTypeEnum.PdfTooBig:
                    // This retry button is built fresh on every call instead of from a static
                    // field. It points at the PickPDF command rather than the shared retry
                    // command.
                    List<ModalItemProperty> buttons = new List<ModalItemProperty>
                    {
                        new ModalItemProperty()
                        {
                            Value = AppResources.CommonResources_Retry,
                            Style = "E8.4",
                            Command = nameof(SavedExpensesViewModel.PickPDFCommand)
                        }
                    };
                    // The "[LIMIT_SIZE]" token in the literal is replaced with the text "4". If
                    // the literal has no such token, Replace returns it unchanged.
                    string body = LiteralsHelper.GetLiteral(Constants.Literals.Modal_PdfTooBigBody).Replace(_literal_pdf_size, 4.ToString());
                    return GenerateFloatingContent(_modal_no_read, LiteralsHelper.GetLiteral(Constants.Literals.Modal_PdfTooBigTitle), body, buttons);
                case FloatingModalTypeEnum.HelpReportAdvanceDetail:
                    string helpReportAdvanceBody = LiteralsHelper.GetLiteral(Constants.Literals.AdvanceResumePage_HelpModalBody);
                    // No buttons argument is passed, so GenerateFloatingContent wraps a null list
                    // and the modal has no buttons from this factory.
                    return GenerateFloatingContent("info_modal", null, helpReportAdvanceBody);
                case FloatingModalTypeEnum.ReportNeedExchangeRate:
                    return GenerateFloatingContent(null, null, LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_ExchangeRateRequired), new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.AdvanceSaveError:
                    return GenerateFloatingContent(null, null, LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_RequestError), new List<ModalItemProperty> { _acceptButton });
                case FloatingModalTypeEnum.SaveBankMovementWithoutImage:
                    return GenerateBankMovementModal();
                case FloatingModalTypeEnum.SaveBankMovementWithoutImageAddComments:
                    return GenerateBankMovementWithCommentsModal();
                case FloatingModalTypeEnum.ReportWithNotConfimedCardTransactions:
                    // liveInfo is passed on as the CommandParameter of the "view pending" button.
                    // It is not shown as text.
                    return GenerateCheckPendingBankMovementExpensesModal(liveInfo);
                case FloatingModalTypeEnum.PerDiemPercentageReduction:
                    return GenerateFloatingContent("info_modal", LiteralsHelper.GetLiteral(Constants.Literals.PerDiemWizardPage_ModalPercentageTitle), LiteralsHelper.GetLiteral(Constants.Literals.PerDiemWizardPage_ModalPercentageBody), new List<ModalItemProperty> { _understoodButton });
                case FloatingModalTypeEnum.RequesterDigitalSignatureRequired:
                    // The literal is used as the title and the body is null, so only the image,
                    // title and understood button are built. The reviewer case below follows the
                    // same pattern.
                    return GenerateFloatingContent("info_modal", LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_RequesterDigitalSignatureRequired), null, new List<ModalItemProperty> { _understoodButton });
                case FloatingModalTypeEnum.ReviewerDigitalSignatureRequired:
                    return GenerateFloatingContent("info_modal", LiteralsHelper.GetLiteral(Constants.Literals.ReportToReviewPage_ReviewerDigitalSignatureRequired), null, new List<ModalItemProperty> { _understoodButton });
                case FloatingModalTypeEnum.ElectronicSignature:
                    return BuildElectronicSignatureModalTemplate(liveInfo);
                // Any enum value not listed here, including ones added later, makes this method
                // return null instead of throwing.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Full-screen modals have one image, a title, a body and at most one button. liveInfo is
        /// read only by the NewFeature case.
        /// </summary>
        public static Layout SwitchFullScreenModal(FullScreenModalTypeEnum modalType, string liveInfo = null)
        {
            switch (modalType)
            {
                case FullScreenModalTypeEnum.PdfUploadInfo:
                    return GenerateFullScreenContent("PDF_Only", null,
                                                     LiteralsHelper.GetLiteral(Constants.Literals.Modal_DigitalExpensesInfoTitle),
                                                     LiteralsHelper.GetLiteral(Constants.Literals.Modal_DigitalExpensesInfoBody),
                                                     _pickPDFButton);
                case FullScreenModalTypeEnum.NewFeature:
                    // For NewFeature, liveInfo must hold the JSON of a DTO.NewFeature. Its image
                    // URL, title and body are used exactly as they are in that JSON.
                    DTO.NewFeature newFeature = JsonConvert.DeserializeObject<DTO.NewFeature>(liveInfo);
                    // Only imageUrl is set, so GenerateFullScreenContent puts the remote image in
                    // the image slot and no button is passed.
                    return GenerateFullScreenContent(imageUrl: newFeature.ImageUrl, title: newFeature.TitleLiteral, body: newFeature.BodyLiteral);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Each text argument that is null or empty becomes a null property, and the template
        /// receives that null in its slot. For example, image "info_modal" with a null title gives
        /// a non-null image property and a null title property. Only non-empty strings get their
        /// fixed style.
        /// </summary>
        public static Layout GenerateFloatingContent(string image = null, string title = null, string body = null, List<ModalItemProperty> buttons = null)
        {
            ModalItemProperty imageProperty = null;
            if (!string.IsNullOrEmpty(image))
            {
                imageProperty = new ModalItemProperty { Value = image };
            }

            ModalItemProperty titleProperty = null;
            if (!string.IsNullOrEmpty(title))
            {
                titleProperty = new ModalItemProperty { Value = title, Style = "GenericModalTopTitle" };
            }

            ModalItemProperty bodyProperty = null;
            if (!string.IsNullOrEmpty(body))
            {
                bodyProperty = new ModalItemProperty { Value = body, Style = "GenericModalBodyLabel" };
            }

            // The buttons wrapper is always created, even when buttons is null. GenericModal
            // therefore always gets a wrapper object, though its list may be null.
            ModalButtonsItemProperty buttonsProperty = new ModalButtonsItemProperty { Buttons = buttons };

            return new GenericModal(imageProperty, titleProperty, bodyProperty, buttonsProperty);
        }

        /// <summary>
        /// Unlike the floating version, this always creates title, body and image properties, even
        /// when their values are null. The button is passed through as given and may be null.
        /// </summary>
        public static Layout GenerateFullScreenContent(string image = null, string imageUrl = null, string title = null, string body = null, ModalItemProperty button = null)
        {
            ModalItemProperty titleProperty = new ModalItemProperty { Value = title, Style = "GenericModalTopTitle" };
            ModalItemProperty bodyProperty = new ModalItemProperty { Value = body, Style = "Body1Black" };
            ModalItemProperty imageProperty = new ModalItemProperty { Value = image };

            // Any non-null imageUrl, even an empty one, replaces the whole image property. The
            // named image is then dropped and only Url is set.
            if (imageUrl != null)
            {
                imageProperty = new ModalItemProperty { Url = imageUrl };
            }
            return new FullScreenModalTemplate(imageProperty, titleProperty, bodyProperty, button);
        }

        /// <summary>
        /// Builds the problem-report form: a two-line title, a subject entry, the shared comment
        /// fields and a send button.
        /// </summary>
        public static Layout GenerateModalReportProblem()
        {
            ModalItemProperty _titleProperty = new ModalItemProperty()
            {
                Value = $"{LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_PageTitle2)}\n{LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_PageTitle3)}",
                Style = "GenericModalTopTitle"
            };

            ModalItemProperty _problemLabelProperty = new ModalItemProperty()
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_ProblemTitle),
                Style = "E12.1"
            };

            // The entry has no Value. Its Command holds "Subject", the name it is tied to, instead
            // of a command name.
            ModalItemProperty _entryProblemProperty = new ModalItemProperty()
            {
                Style = "PrincipalEntryStyle",
                Command = "Subject"
            };

            // IsEnabled holds the name "CanSendProblem" as text, not a boolean. The template
            // resolves it.
            ModalItemProperty _buttonProperty = new ModalItemProperty()
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_Send),
                Style = "E8.4",
                Command = "SendProblemCommand",
                IsEnabled = "CanSendProblem"
            };


            // Reuses the same _commentLabel and _commentEditor instances as the report approval
            // forms.
            return new EntryAndEditorModalTemplate(_titleProperty, _problemLabelProperty, _entryProblemProperty, _commentLabel, _commentEditor, _buttonProperty);
        }
        
        /// <summary>
        /// Builds the rating modal: a title, a body with a line break after the first literal, and
        /// three rating items.
        /// </summary>
        public static Layout GenerateModalFeedback()
        {
            ModalItemProperty titleProperty = new ModalItemProperty()
            {
                Value = $"{LiteralsHelper.GetLiteral(Constants.Literals.RatingMessageTitle)} {LiteralsHelper.GetLiteral(Constants.Literals.RatingMessageTitle2)}",
                Style = "GenericModalTopTitle"
            };

            ModalItemProperty bodyProperty = new ModalItemProperty()
            {
                Value = $"{LiteralsHelper.GetLiteral(Constants.Literals.RatingMessage)}\n{LiteralsHelper.GetLiteral(Constants.Literals.RatingMessage2)} {LiteralsHelper.GetLiteral(Constants.Literals.RatingMessage3)}",
                Style = "GenericModalBodyLabel"
            };

            // Value here holds an image name, not display text. Each rating item has its own
            // submit command.
            ModalItemProperty rateGoodProperty = new ModalItemProperty { Value = "rate_good", Command = "SubmitGoodFeedbackCommand" };
            ModalItemProperty rateNormalProperty = new ModalItemProperty { Value = "rate_normal", Command = "SubmitNormalFeedbackCommand" };
            ModalItemProperty rateBadProperty = new ModalItemProperty { Value = "rate_bad", Command = "SubmitBadFeedbackCommand" };

            return new FeedbackModalTemplate(titleProperty, bodyProperty, new List<ModalItemProperty> { rateGoodProperty, rateNormalProperty, rateBadProperty });
        }

        /// <summary>
        /// Offers three choices for saving a card transaction without an image, in this order: save
        /// without justifying, justify now, or add later.
        /// </summary>
        private static Layout GenerateBankMovementModal()
        {
            ModalItemProperty title = new ModalItemProperty
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.SaveCardTransactionModal_Title),
                Style = "Headline3BlackCenter",
                ModalItemType = ModalItemTypeEnum.Label
            };

            // Every item in this modal sets ModalItemType so GenericModal knows whether to draw a
            // label or a button.
            ModalItemProperty body = new ModalItemProperty
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.SaveCardTransactionModal_Body),
                Style = "Body1BlackCenter",
                ModalItemType = ModalItemTypeEnum.Label
            };

            ModalItemProperty button1 = new ModalItemProperty
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.SaveCardTransactionModal_SaveWithoutJustifying),
                Style = "E8.4",
                StyleId = "btnSaveCardTransactionWithoutExpense",
                AutomationId = "btnSaveCardTransactionWithoutExpense",
                Command = "SaveBankMovementWithoutJustifyCommand",
                ModalItemType = ModalItemTypeEnum.Button
            };

            ModalItemProperty button2 = new ModalItemProperty
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.SaveCardTransactionModal_JustifyNow),
                Style = "E8.4",
                StyleId = "btnAddExpenseToCurrentCardTransaction",
                AutomationId = "btnAddExpenseToCurrentCardTransaction",
                Command = "AddCaptureToCurrentBankMovementCommand",
                ModalItemType = ModalItemTypeEnum.Button
            };

            // The third option uses the LinkButton style but is typed as a Label. It still carries
            // a command, so it shows as a tappable link rather than a full button.
            ModalItemProperty button3 = new ModalItemProperty
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.SaveCardTransactionModal_AddLater),
                Style = "LinkButton",
                StyleId = "btnAddExpenseToCurrentCardTransactionLater",
                AutomationId = "btnAddExpenseToCurrentCardTransactionLater",
                Command = "AddCaptureToCurrentBankMovementLaterCommand",
                ModalItemType = ModalItemTypeEnum.Label
            };

            ModalButtonsItemProperty buttons = new ModalButtonsItemProperty { Buttons = new List<ModalItemProperty> { button1, button2, button3 } };

            // The image slot is null, so this modal has only text and actions.
            return new GenericModal(null, title, body, buttons);
        }

        /// <summary>
        /// Asks for comments before saving a card transaction, using an editor and a save button.
        /// </summary>
        private static Layout GenerateBankMovementWithCommentsModal()
        {
            ModalItemProperty message = new ModalItemProperty
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.SaveCardTransaction_AddComments),
                Style = "Body1BlackCenter",
                ModalItemType = ModalItemTypeEnum.Label
            };

            // The editor sets PlaceHolder instead of Value. Its Command holds the name it writes
            // to, "AcceptSaveBankMovementComments".
            ModalItemProperty entry = new ModalItemProperty
            {
                PlaceHolder = LiteralsHelper.GetLiteral(Constants.Literals.CommonMobileApp_Comments),
                Style = "HighAreaStyle",
                StyleId = "entryAcceptSaveCardTransactionWithComments",
                AutomationId = "entryAcceptSaveCardTransactionWithComments",
                Command = "AcceptSaveBankMovementComments",
                ModalItemType = ModalItemTypeEnum.Editor
            };

            ModalItemProperty button = new ModalItemProperty
            {
                Value = LiteralsHelper.GetLiteral(Constants.Literals.ManualExpensePage_SaveRecords),
                Style = "E8.4",
                StyleId = "btnAcceptSaveCardTransactionWithComments",
                AutomationId = "btnAcceptSaveCardTransactionWithComments",
                Command = "AcceptSaveBankMovementWithCommentsCommand",
                ModalItemType = ModalItemTypeEnum.Button
            };

            // The editor goes through the buttons list, ahead of the save button. Its
            // ModalItemType of Editor lets the template tell it apart from buttons.
            ModalButtonsItemProperty buttons = new ModalButtonsItemProperty { Buttons = new List<ModalItemProperty> { entry, button } };

            // There is no image and no title, so the message sits in the body slot.
            return new GenericModal(null, null, message, buttons);
        }

        /// <summary>
        /// pendingExpenses is not shown in the modal. It is passed only as the link's
        /// CommandParameter for the view model command.
        /// </summary>
        private static Layout GenerateCheckPendingBankMovementExpensesModal(string pendingExpenses)
        {
            ModalItemProperty button = new ModalItemProperty
            {
                Value = Regex.Unescape(LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_ViewPendingExpensesToBeConfirmed)),
                Style = "LinkButton",
                StyleId = "btnViewPendingExpensesToBeConfirmed",
                AutomationId = "btnViewPendingExpensesToBeConfirmed",
                Command = nameof(SavedReportViewModel.ShowExpensesPendingToBeConfirmedCommand),
                CommandParameter = pendingExpenses,
                ModalItemType = ModalItemTypeEnum.Label
            };

            // The link button comes before the shared understood button, so the "view pending"
            // action appears first.
            return GenerateFloatingContent(_modal_no_read,
                                           Regex.Unescape(LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_CardTransactionsPendingModalTitle)),
                                           Regex.Unescape(LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_CardTransactionsPendingModalBody)),
                                           new List<ModalItemProperty> { button, _understoodButton });
        }

        /// <summary>
        /// Wraps the admin message in a label and hands it to a dedicated signature template
        /// instead of GenericModal. A null message is passed through unchanged.
        /// </summary>
        private static ElectronicSignatureModalTemplate BuildElectronicSignatureModalTemplate(string customAdminMessage)
        {
            ModalItemProperty adminCustomMessagePropertyLabel = new ModalItemProperty
            {
                Value = customAdminMessage,
                Style = "Body2Black",
                StyleId = "ElectronicSignatureModalCustomMessageLabel",
                AutomationId = "ElectronicSignatureModalCustomMessageLabel",
                ModalItemType = ModalItemTypeEnum.Label
            };

            ElectronicSignatureModalTemplate electronicSignatureModalTemplate = new ElectronicSignatureModalTemplate(adminCustomMessagePropertyLabel);

            return electronicSignatureModalTemplate;
        }

        /// <summary>
        /// These static initializers run when the type is first initialized, before any method
        /// above uses them, whatever their place in the file. Each GetLiteral call here runs only
        /// once, so these texts stay as they were at that moment. The literals inside the switch
        /// cases, by contrast, are looked up on every call.
        /// </summary>
        private static ModalItemProperty _takePictureButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ImageSourceSelectorModal_TakePicture), Style = "E8.4", Command = nameof(ExpenseViewModel.ImageSourceSelectorTakeCaptureCommand), StyleId = "takePictureButton" };
        private static ModalItemProperty _galleryButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ImageSourceSelectorModal_PickPicture), Style = "E8.4", Command = nameof(ExpenseViewModel.ImageSourceSelectorPickCaptureCommand) };
        private static ModalItemProperty _manualButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ImageSourceSelectorModal_Manually), Style = "E8.4", Command = nameof(ExpenseViewModel.ImageSourceSelectorManuallyCommand) };
        private static ModalItemProperty _emailLabel = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_RequestAprovalEmail), Style = "E12.1", StyleId = "emailLabel" };
        /// <summary>
        /// Value is fixed sample text rather than a localized literal. Command names the CC
        /// property the entry is tied to.
        /// </summary>
        private static ModalItemProperty _emailEntry = new ModalItemProperty { Value = "email1, email2,...", Style = "PrincipalEntryStyle", Command = nameof(ReportViewModel.CC), StyleId = "emailEntry" };
        private static ModalItemProperty _commentLabel = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_Comment), Style = "E12.1", StyleId = "commentLabel" };
        /// <summary>
        /// The editor has no Value. Its Command holds "Comments", the name it is tied to, and it is
        /// shared by the report forms and the problem form.
        /// </summary>
        private static ModalItemProperty _commentEditor = new ModalItemProperty { Style = "AreaStyle", Command = "Comments", StyleId = "commentEditor" };
        /// <summary>
        /// The accept and understood buttons differ only in their text. Both run
        /// "AcceptCloseModalCommand".
        /// </summary>
        private static ModalItemProperty _acceptButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ForgetPasswordPage_Accept), Style = "E8.4", Command = "AcceptCloseModalCommand" };
        private static ModalItemProperty _understoodButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ModalButton_Understood), Style = "E8.4", Command = "AcceptCloseModalCommand" };
        private static ModalItemProperty _showReportSamePeriodButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportPage_ShowReportsSamePeriod), Style = "E8.4", Command = nameof(ReportViewModel.ShowOverlapingReportsCommand) };
        private static ModalItemProperty _editPeriodButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.CommonMobileApp_Edit), Style = "E8.4", Command = nameof(ReportViewModel.EditHeaderPeriodCommand) };
        private static ModalItemProperty _undoPeriodButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.CommonMobileApp_Undo), Style = "E8.4", Command = nameof(ReportViewModel.UndoReportChangesCommand) };
        /// <summary>
        /// The retry text comes from AppResources, as in the InvalidCertificate body, rather than
        /// through LiteralsHelper.
        /// </summary>
        private static ModalItemProperty _retryButton = new ModalItemProperty { Value = AppResources.CommonResources_Retry, Style = "E8.4", Command = "RetryButtonCommand" };
        /// <summary>
        /// The store button reuses the problem page's send text but runs "OpenStoreCommand".
        /// </summary>
        private static ModalItemProperty _storeButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ReportProblemPage_Send), Style = "E8.4", Command = "OpenStoreCommand" };
        /// <summary>
        /// Shown only on the PdfUploadInfo full-screen modal. It uses the understood text but runs
        /// PickPDFCommand.
        /// </summary>
        private static ModalItemProperty _pickPDFButton = new ModalItemProperty { Value = LiteralsHelper.GetLiteral(Constants.Literals.ModalButton_Understood), Style = "E8.4", Command = nameof(SavedExpensesViewModel.PickPDFCommand) };

        /// <summary>
        /// These are image names passed as the image argument, not display text.
        /// </summary>
        private static string _modal_no_read = "modal_no_read";
        private static string _interrogation_sign = "interrogation_sign";
        /// <summary>
        /// This is the token in the PdfTooBig body literal that SwitchFloatingModal replaces with
        /// the size text.
        /// </summary>
        private static string _literal_pdf_size = "[LIMIT_SIZE]";
        private const int BYTES_TO_MB = 1000000;
    }
}
