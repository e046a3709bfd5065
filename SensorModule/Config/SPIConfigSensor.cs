/*
 * Holds three SPI settings for a sensor, clock polarity, clock phase and heading, as get/set
 * properties over private fields. Nothing checks or converts the values that callers assign.
 */
#region Using Directives


#endregion

namespace SensorModule.Config
{
    public class SPIConfigSensor
    {
        /// <summary>
        /// Each field keeps its type's default value until a caller sets the matching property.
        /// </summary>
        private SSCClockPolarity mClockPolarity;
        private SSCClockPhase mClockPhase;
        private SSCHeading mHeading;

        public SSCClockPolarity ClockPolarity
        {
            get
            {
                return mClockPolarity;
            }
            set
            {
                mClockPolarity = value;
            }
        }

        public SSCClockPhase ClockPhase
        {
            get
            {
                return mClockPhase;
            }
            set
            {
                mClockPhase = value;
            }
        }

        public SSCHeading Heading
        {
            get
            {
                return mHeading;
            }
            set
            {
                mHeading = value;
            }
        }
    }
}
