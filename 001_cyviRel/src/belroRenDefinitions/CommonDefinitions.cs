using System;

namespace belroRenDefinitions
{
	/// <summary>
	/// Header codes the channel type dialog writes into new default headers. The channel base
	/// types are the hardware channel types of the logger header (valbeLia.HardwareChannelType),
	/// the product codes those of the generic header (tormeTro ProductType, in its order), the
	/// controller header types the generic header's controller type (0 for a plain logger) and the
	/// controller types those of the controller header (evtaTia.ControllerTypes).
	/// </summary>
	public static class CommonDefinitions
	{
		public const UInt16 CHANNEL_BASE_UNSUPPORTED = 0;		// NotFitted
		public const UInt16 CHANNEL_BASE_VOLTAGE = 1;			// Digital
		public const UInt16 CHANNEL_BASE_CURRENT = 2;			// Pressure (analogue)
		public const UInt16 CHANNEL_BASE_THERMOCOUPLE = 3;		// mA420

		public const UInt16 GCRPRODUCTCODE_FIELDPOINT_LOGGER = 0x01;
		public const UInt16 GCRPRODUCTCODE_IXSAZA_EHD = 0x02;	// transient logger
		public const UInt16 GCRPRODUCTCODE_CONTROLLER = 0x03;

		public const UInt16 CTRLR_HDR_TYPE_LOGGER = 0;
		public const UInt16 FP_W_CONTROLLER1 = 1;
		public const UInt16 FP_W_CONTROLLER2 = 2;
		public const UInt16 FP_W_CONTROLLER3 = 3;
		public const UInt16 FP_W_CONTROLLER4 = 4;

		public const byte FPTYPE_W_CONTROLLER3 = (byte)evtaTia.ControllerTypes.Type2Point2Pressure1Flow;
		public const byte FPTYPE_W_CONTROLLER4 = (byte)evtaTia.ControllerTypes.TypeFullModulation;
	}
}
