/*
 * Base exception for wizard failures, whose three constructors pass their arguments straight to
 * Exception.
 */
using System;

namespace Galdetec.App.Exceptions
{
    public class WizardException : Exception
    {
        public WizardException() { }
        public WizardException(string message) : base(message) { }

        public WizardException(string message, Exception inner)
            : base(message, inner) { }
    }
}
