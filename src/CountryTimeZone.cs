using System;
using System.Collections.Generic;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime
{
    /// <summary>
    /// Holds one time zone's coordinates and its name. Both strings are null until assigned.
    /// </summary>
    class TimeZone
    {
        private String _coordinates;
        private String _timeZoneName;
        public String Coordinates
        {
            get { return _coordinates; }
            set { _coordinates = value; }
        }

        public String TimeZoneName
        {
            get { return _timeZoneName; }
            set { _timeZoneName = value; }
        }
    }

    /// <summary>
    /// Links a country code to its time zones. TimeZones is null until a list is assigned, so
    /// check it before iterating.
    /// </summary>
    class CountryTimeZone
    {
        private String _countryCode;
        private List<TimeZone> _timeZones;

        public String CountryCode
        {
            get { return _countryCode; }
            set { _countryCode = value; }
        }
        public List<TimeZone> TimeZones
        {
            get { return _timeZones; }
            set { _timeZones = value; }
        }
    }
}
