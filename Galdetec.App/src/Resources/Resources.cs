/*
 * Exposes one static, replaceable string-to-string map that starts empty and needs no instance.
 */
using System;
using System.Collections.Generic;

namespace Galdetec.App.Resources
{
    public class Resources
    {
        public static Dictionary<String,String> Dictionary { get; set; } = new Dictionary<string, string>();

        /// <summary>
        /// Protected so only derived classes can construct it.
        /// </summary>
        protected Resources()
        {
        }

    }
}
