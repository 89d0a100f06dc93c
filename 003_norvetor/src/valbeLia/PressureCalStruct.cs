using System;

namespace valbeLia
{
    /// <summary>
    /// Five-point calibration table for a pressure channel; each X point pairs with the Y point of
    /// the same index, so X0 goes with Y0 through X4 with Y4.
    /// </summary>
    public struct PressureCalStruct
    {
        /// <summary>
        /// Every field is a WORD except decimalPoints, which is a BYTE, so field order and widths
        /// matter wherever this table is copied as raw data.
        /// </summary>
        public ushort analogueCalibrationPointCount;    //Appropriate Range Point Count    - WORD
        public ushort analogueCalibrationFSD;           //FSD Point                                        - WORD
        public ushort analogueCalibrationShiftValue;    //Y Axis Shift                                    - WORD
        public byte decimalPoints;                      //Decimal Displacement            - BYTE
        /// <summary>
        /// X points hold raw sensor readings and Y points the values they calibrate to, per the
        /// table's purpose.
        /// </summary>
        public ushort analogueCalibrationX0;            //X Plot Point1                                    - WORD
        public ushort analogueCalibrationX1;            //X Plot Point2                                    - WORD    
        public ushort analogueCalibrationX2;            //X Plot Point3                                    - WORD
        public ushort analogueCalibrationX3;            //X Plot Point4                                    - WORD
        public ushort analogueCalibrationX4;            //X Plot Point5                                    - WORD
        public ushort analogueCalibrationY0;            //Y Plot Point1                                    - WORD
        public ushort analogueCalibrationY1;            //Y Plot Point2                                    - WORD
        public ushort analogueCalibrationY2;            //Y Plot Point3                                    - WORD
        public ushort analogueCalibrationY3;            //Y Plot Point4                                    - WORD
        public ushort analogueCalibrationY4;            //Y Plot Point5                                    - WORD
    }
}
