/*
 * Drives a test page with one command per modal type. Most commands only set ModalType to a
 * floating modal value. NewFeature, FunctionPdfUploadInfo and FunctionRejectedReportReason choose
 * full-screen types or also fill ModalLiveInfo with sample content. ModalLiveInfo is never reset,
 * so a later floating modal still sees whatever text was set last.
 */
using System;
using System.Windows.Input;
using System.Collections.Generic;
using Galdetec.App.Managers.Interfaces;
using Newtonsoft.Json;
using Xamarin.Forms;
using Galdetec.App.Enum;

namespace Galdetec.App.ViewModels
{
    public class TestModalsViewModel : GaldetecBaseViewModel
    {
        /// <summary>
        /// Starts ModalLiveInfo with placeholder text, so modals opened before NewFeature or the
        /// rejection reason already have content.
        /// </summary>
        public TestModalsViewModel(IProfileManager profileManager) : base(profileManager)
        {
            ModalLiveInfo = "Test Additional Information";
        }

        /// <summary>
        /// Each command getter builds a new Command on every read, so bindings never share one
        /// instance.
        /// </summary>
        public ICommand NewFeatureCommand
        {
            get
            {
                // Delegates to NewFeature, which serializes sample data into ModalLiveInfo before
                // switching to a full-screen modal.
                return new Command(() =>
                {
                    NewFeature();
                });
            }
        }

        public ICommand PdfUploadInfoCommand
        {
            get
            {
                // Switches to a full-screen modal rather than a floating one, and leaves
                // ModalLiveInfo unchanged.
                return new Command(() =>
                {
                    FunctionPdfUploadInfo();
                });
            }
        }

        public ICommand FeedBackCommand
        {
            get
            {
                // This and the following floating commands change only ModalType and keep the
                // current ModalLiveInfo.
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.FeedBack;
                });
            }
        }

        public ICommand ReportProblemCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.ReportProblem;
                });
            }
        }

        public ICommand RequestApproveReportCommand
        {
            get
            {
                // The report commands in this group cover the request, approval, rejection and
                // submission modals, each with its own enum value.
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.RequestApproveReport;
                });
            }
        }

        public ICommand ApprovalReportCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.ApprovalReport;
                });
            }
        }

        public ICommand RejectReportCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.RejectReport;
                });
            }
        }

        public ICommand SubmitProblemCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.SubmitProblem;
                });
            }
        }

        public ICommand SubmitFeedBackCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.SubmitFeedBack;
                });
            }
        }

        public ICommand SubmitReportCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.SubmitReport;
                });
            }
        }

        public ICommand ImageSourceSelectorCommand
        {
            get
            {
                // The three image source selector commands differ only in the variant they
                // request: full, without gallery, or without manual.
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.ImageSourceSelector;
                });
            }
        }

        public ICommand ImageSourceSelectorWithoutGalleryCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.ImageSourceSelectorWithoutGallery;
                });
            }
        }

        public ICommand ImageSourceSelectorWithoutManualCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.ImageSourceSelectorWithoutManual;
                });
            }
        }

        public ICommand AlertMessageReportUploadFailedCommand
        {
            get
            {
                // The alert commands from here on cover upload failures, incomplete OCR, missing
                // metadata and overlapping report periods.
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.AlertMessageReportUploadFailed;
                });
            }
        }

        public ICommand AlertMessageExpenseUploadFailedCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.AlertMessageExpenseUploadFailed;
                });
            }
        }

        public ICommand AlertMessageIncompleteOCRCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.AlertMessageIncompleteOCR;
                });
            }
        }

        public ICommand AlertMessageNeedMetadataCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.AlertMessageNeedMetadata;
                });
            }
        }

        public ICommand AlertCreateReportOverlapPeriodsCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.AlertCreateReportOverlapPeriods;
                });
            }
        }

        public ICommand AlertEditReportOverlapPeriodsCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.AlertEditReportOverlapPeriods;
                });
            }
        }

        /// <summary>
        /// The three rate help commands pick between unique rate, multiple rates with a default,
        /// and multiple rates without one.
        /// </summary>
        public ICommand HelpUniqueRateCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.HelpUniqueRate;
                });
            }
        }

        public ICommand HelpMultipleDefaultRatesCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.HelpMultipleDefaultRates;
                });
            }
        }

        public ICommand HelpMultipleNoDefaultRatesCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.HelpMultipleNoDefaultRates;
                });
            }
        }

        public ICommand ErrorOnSaveImageCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.ErrorOnSaveImage;
                });
            }
        }

        public ICommand DynamicFieldBlockedByTipCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.DynamicFieldBlockedByTip;
                });
            }
        }

        public ICommand RejectedReportReasonCommand
        {
            get
            {
                // Delegates to FunctionRejectedReportReason, which fills a long multi-line reason
                // text before opening its modal.
                return new Command(() =>
                {
                    FunctionRejectedReportReason();
                });
            }
        }

        public ICommand InvalidCertificateCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.InvalidCertificate;
                });
            }

        }

        public ICommand PdfTooBigCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.PdfTooBig;
                });
            }
        }

        public ICommand SaveBankMovementCommand
        {
            get
            {
                // The command name omits it, but the value opens the without-image variant of the
                // bank movement modal. The next command opens the variant that also asks for
                // comments.
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.SaveBankMovementWithoutImage;
                });
            }
        }

        public ICommand SaveBankMovementCommentsCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.SaveBankMovementWithoutImageAddComments;
                });
            }
        }

        public ICommand ShowModalPercentageReductionCommand
        {
            get
            {
                return new Command(() =>
                {
                    // The command name differs from the enum value, which opens the per diem
                    // percentage reduction modal.
                    ModalType = FloatingModalTypeEnum.PerDiemPercentageReduction;
                });
            }
        }

        public ICommand ShowModalElectronicSignatureCommand
        {
            get
            {
                return new Command(() =>
                {
                    ModalType = FloatingModalTypeEnum.ElectronicSignature;
                });
            }
        }

        void FunctionPdfUploadInfo()
        {
            // Uses the full-screen enum for the same ModalType property that the floating commands
            // assign.
            ModalType = FullScreenModalTypeEnum.PdfUploadInfo;
        }

        void NewFeature()
        {
            // Serializes to {"Id":"1","ImageUrl":"","TitleLiteral":"Title","BodyLiteral":"Body"},
            // the key/value layout this modal receives as text.
            var dictionary = new Dictionary<string, string>
            {
                {"Id","1"},
                {"ImageUrl",""},
                {"TitleLiteral","Title"},
                {"BodyLiteral","Body"}
            };
            // ModalLiveInfo is assigned before ModalType, so the content is already in place when
            // the modal type changes.
            ModalLiveInfo = JsonConvert.SerializeObject(dictionary);
            ModalType = FullScreenModalTypeEnum.NewFeature;
        }

        void FunctionRejectedReportReason()
        {
            // Sample text with eleven field entries separated by blank lines (\r\n\r\n), to show a
            // long multi-line reason in the modal.
            ModalLiveInfo = "El informe test bug sense tickets1 ha sido rechazado. Debes completar los siguientes campos requeridos:\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Hora tipo 00:00]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Data]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Enter]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Decimal]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [llista registres]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [boolea]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Eix analitic]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Llista valors]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Llista valors filtrable]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [CF decimal 1]\r\n\r\nGasto \"19/11/2019 - bug sense tickets\": Campo [Combinat]";
            // Set after the text for the same reason as in NewFeature, so the modal opens with its
            // content ready.
            ModalType = FloatingModalTypeEnum.RejectedReportReason;
        }
    }
}
