/*
 * Carries the kind of modal as any enum value, plus an optional message.
 */
using System;

namespace Galdetec.App.Core.ViewModels
{
	public class OpenModalModel
	{
		public OpenModalModel(Enum type, string message = null)
		{
			Type = type;
			Message = message;
		}


		public string Message { get; set; }
		public Enum Type { get; set; }
	}
}
