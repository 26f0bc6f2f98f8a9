/*
 * A WizardException subtype for errors while validating a wizard step, so a catch of
 * WizardException also catches it.
 */
using System;

namespace Galdetec.App.Exceptions
{
    public class WizardStepValidationException : WizardException
    {
        public WizardStepValidationException() { }
        public WizardStepValidationException(string message) : base(message) { }

        public WizardStepValidationException(string message, Exception inner)
            : base(message, inner) { }
    }
}
