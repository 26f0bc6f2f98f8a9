/*
 * Describes a client device: its id, the platform as an int, model, version and channel.
 */
using Galdetec.App.DTO.Enum;
using System;

namespace Galdetec.App.DTO {
	public class Device {
		public string DeviceId { get; set; }
		public int Platform { get; set; }
		public string Model { get; set; }
		public string Version { get; set; }
		public string Channel { get; set; }
	}
}
