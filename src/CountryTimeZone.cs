using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime
{
    /// <summary>
    /// Holds one time zone entry and its description text. Both strings are null until assigned.
    /// </summary>
    class TimeZone
    {
        private String _countryTimeZone;
        private String _timeZoneDescriptions;
        public String CountryTimeZone
        {
            get { return _countryTimeZone; }
            set { _countryTimeZone = value; }
        }

        public String TimeZoneDescriptions
        {
            get { return _timeZoneDescriptions; }
            set { _timeZoneDescriptions = value; }
        }
    }

    /// <summary>
    /// Links a country code to its time zones. GetTimeZone is null until a list is assigned, so
    /// check it before iterating.
    /// </summary>
    class CountryTimeZone
    {
        private String _countryCode;
        private List<TimeZone> _getTimeZone;

        public String CountryCode
        {
            get { return _countryCode; }
            set { _countryCode = value; }
        }
        public List<TimeZone> GetTimeZone
        {
            get { return _getTimeZone; }
            set { _getTimeZone = value; }
        }
    }
}
