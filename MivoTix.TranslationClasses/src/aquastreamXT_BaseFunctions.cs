/*
 * Shared unit conversions inherited by all six report classes, turning raw device values into user
 * values and back. Pump frequencies come from a 1,500,000 timer rate divided by a period and
 * halved. Temperatures are hundredths, deairation times tenths, and percentages 0–255 bytes. Fan
 * rpm and flow derive from a 46875 rate scaled by edge counts. Each Set method inverts its Get
 * counterpart up to integer truncation, and several clamp to the byte range.
 */
namespace MivoTix.TranslationClasses
{
    public partial class  aquastreamXt
    {
        public class baseFunctions
        {
            /// <summary>
            /// 12,000,000 / 8 = 1,500,000 is the base of both the pump frequency and the current
            /// measure point conversions.
            /// </summary>
            const int F_CPU = 12000000;
            const int F_TIMER_PUMP = (F_CPU / 8);
            const int TEMP_SCALER = 100;
            const int CONTROLLER_TIMER = 100;
            /// <summary>
            /// One frequency-limiter unit equals 0.01333155. Its inverse is about 75.01, so 1.0
            /// maps to raw 75.
            /// </summary>
            const double LIMITER_SCALE = 0.01333155;
            const double F_TIMER_RPM = 46875.0f;

            /// <summary>
            /// Raw fan and flow values at or above these limits read as 0 in GetFanRpm and GetFlow.
            /// </summary>
            const long MIN_RPM = 300000;
            const long MIN_FLOW = 600000;
 

            /// <summary>
            /// Example: period 10000 gives 1,500,000 / 10000 / 2 = 75. A period of 0 yields
            /// infinity, not an exception, because the division is done in double.
            /// </summary>
            public double GetPumpFreqency(int time)
            {
                double frequency = 0;

                frequency = F_TIMER_PUMP;

                frequency /= time;
                frequency /= 2;
                return frequency;
            }

            /// <summary>
            /// Inverse of GetPumpFreqency using integer division: 75 gives 150 and then 10000,
            /// while 75.7 truncates to 151 and gives 9933. Inputs below 0.5 make the divisor 0 and
            /// throw DivideByZeroException.
            /// </summary>
            public int SetPumpFrequency(double frequency)
            {
                int time = 0;
                time = (int)(frequency * 2);
                time = (F_TIMER_PUMP / time);
                return time;
            }

            /// <summary>
            /// Values are hundredths: 2345 reads as 23.45. SetTemperature truncates, so 23.456
            /// stores 2345.
            /// </summary>
            public double GetTemperature(int temperature)
            {
                double temp = 0;
                temp = temperature;
                temp /= TEMP_SCALER;
                return temp;
            }

            public int SetTemperature(double temperature)
            {
                int temp = 0;
                temp = (int)(temperature * TEMP_SCALER);
                return temp;
            }

            public double GetDeairationTime(int time)
            {
                double res = 0f;
                res = time;
                res /= 10f;

                return res;
            }

            /// <summary>
            /// Values are tenths, clamped to one byte. 12.5 stores 125, 30.5 would be 305 and is
            /// capped at 255, and negative values become 0.
            /// </summary>
            public int SetDeairationTime(double time)
            {
                int res = 0;
                res = (int)(time * 10);
                if (res > 0xff)
                {
                    res = 0xff;
                }
                if (res < 0)
                {
                    res = 0;
                }
                return res;
            }

            /// <summary>
            /// Converts a period to 1000 × period / 1,500,000, so 1500 gives 1.0.
            /// SetCurrentMeasurePoint reverses this (1.0 gives 1500). An input of 0 comes back as
            /// 0, because 1,500,000 divided by infinity is 0.
            /// </summary>
            public double GetCurrentMeasurePoint(int time)
            {
                double res = 0;
                res = ((double)F_TIMER_PUMP / time);
                res = 1000 * (1 / res);
                return res;
            }

            public int SetCurrentMeasurePoint(double time)
            {
                int res = 0;

                time /= 1000;
                time = 1 / time;
                res = (int)(F_TIMER_PUMP / time);

                return res;
            }

            public double GetFrequencyLimiter(int time)
            {
                double res = 0;
                res = time * LIMITER_SCALE;

                return res;
            }

            /// <summary>
            /// Divides by LIMITER_SCALE and keeps the result in 1..255. 1.0 gives 75 and 5.0 gives
            /// 375, capped to 255. Zero or negative input gives 1, so raw 0 is never produced.
            /// </summary>
            public int SetFrequencyLimiter(double frequency)
            {
                int res = 0;
                res = (int)(frequency / LIMITER_SCALE);

                if (res > 0xff)
                {
                    res = 0xff;
                }
                if (res <= 0)
                {
                    res = 1;
                }
                return res;
            }

            /// <summary>
            /// Computes rpm = 46875 × 60 / (raw / (edges / 4)). With 4 edges, raw 2812 gives about
            /// 1000; with 8 edges the same raw value gives about 2000. Raw values of 300000 or more
            /// read as 0.
            /// </summary>
            public int GetFanRpm(long rawRpm, int measureEdges)
            {
                int rpm = 0;
                double calcRpm = F_TIMER_RPM;
                calcRpm *= 60;
                double measure;
                double edges = measureEdges / 4.0;

                measure = rawRpm / edges;
                calcRpm /= measure;
                if (rawRpm >= MIN_RPM)
                {
                    calcRpm = 0;
                }

                rpm = (int)calcRpm;
                return rpm;
            }

            /// <summary>
            /// Computes flow = 46875 × 3600 × ((edges / 2) / calImpulse) / raw. With 8 edges and
            /// 256 pulses the factor is 0.015625, and raw 26367 gives about 100. Raw values of
            /// 600000 or more read as 0.
            /// </summary>
            public double GetFlow(long rawFlow, int measureEdges, int calImpulse)
            {
                double flow;
                double calcFlow = F_TIMER_RPM;
                calcFlow *= 3600;
                double measure;
                double divider;
                divider = (( measureEdges  / 2.0) / calImpulse);

                measure = calcFlow / (rawFlow / divider);
                if (rawFlow >= MIN_FLOW)
                {
                    measure = 0;
                }
                flow = measure;
                return flow;
            }

            /// <summary>
            /// Inverse of GetFlow: 100 with 8 edges and 256 pulses gives 2,636,718.75 / 100,
            /// truncated to 26367.
            /// </summary>
            public long SetFlow(double flow, int measureEdges, int calImpulse)
            {
                long res = 0;
                double calcFlow = F_TIMER_RPM;
                calcFlow *= 3600;
                double divider;
                divider = ((measureEdges / 2.0) / calImpulse);

                double rres;

                rres = (1 / flow) * divider * (calcFlow);

                res = (long)rres;
                return res;
            }

            /// <summary>
            /// Byte 255 reads as 100. SetByteScalePercent clamps to 0..255 and truncates, so 50
            /// stores 127, which reads back as about 49.8.
            /// </summary>
            public double GetByteScalePercent(byte data)
            {
                double res = 0;
                res = (double)data;
                res /= 2.55;
                return res;
            }

            public byte SetByteScalePercent(double data)
            {
                byte res = 0;
                data *= 2.55;
                if (data > 255)
                {
                    data = 255;
                }
                else if (data < 0)
                {
                    data = 0;
                }
                res = (byte)data;
                return res;
            }
        }
    }


}
