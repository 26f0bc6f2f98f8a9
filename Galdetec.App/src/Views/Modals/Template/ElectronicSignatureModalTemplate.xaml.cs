/*
 * Collects a handwritten signature inside a modal and passes it on as a PNG stream. Tapping the
 * next control either hands the image to a validation command from the binding context or marks
 * the pad as empty; clearing the pad restores its default look.
 */
using System;
using System.IO;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Galdetec.App.Helpers;

namespace Galdetec.App.Views.Modals.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ElectronicSignatureModalTemplate : StackLayout
    {
        public ElectronicSignatureModalTemplate(ModalItemProperty messageLabel)
        {
            InitializeComponent();
            // Copies the caller's message settings onto the label above the pad.
            HelperModal.SetModalItemProperty(customMessageLabel, messageLabel);
        }

        private async void NextStack_Tapped(object sender, EventArgs e)
        {
            var signatureImage = await signaturePad.GetImageStreamAsync(SignaturePad.Forms.SignatureImageFormat.Png);

            if (signatureImage != null)
            {
                // The command is bound at tap time and resolves against the binding context
                // inherited by nextStack, so the hosting view model decides what is done with the
                // image.
                nextStack.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "ValidateSignatureCommand" });

                // The command gets the same PNG stream in CanExecute, so it can refuse it before
                // Execute runs.
                if (nextStack.Command.CanExecute(signatureImage))
                {
                    nextStack.Command.Execute(signatureImage);
                }
            }
            else
            {
                // When no image stream comes back, the pad is marked as a required field with a
                // red border and a warning caption.
                signaturePadWrapper.Border = new Xamarin.Forms.PancakeView.Border { Color = (Color)Application.Current.Resources["Red1"], Thickness = 2 };
                signaturePad.CaptionText = LiteralsHelper.GetLiteral("ManualExpensePage_RequiredEmptyFields");
            }

        }

        private void CleanCurrentSign(object sender, EventArgs e)
        {
            // Undoes the error styling from NextStack_Tapped with a white, zero-thickness border
            // and the default caption, then erases the strokes.
            signaturePadWrapper.Border = new Xamarin.Forms.PancakeView.Border { Color = (Color)Application.Current.Resources["White1"], Thickness = 0 };
            signaturePad.CaptionText = LiteralsHelper.GetLiteral("ReportPage_ElectronicSignatureInfo");
            signaturePad.Clear();
        }
    }
}
