/*
 * Stores a country's code and name as two settable strings, both null until assigned.
 */
using System;

namespace DRAVEVIO.Robotics.Paint.TPU.Screens.DateTime
{
    class Country
    {
        private String _countryCode;
        private String _countryName;

        /// <summary>
        /// Setter stores any value as given, including null or empty.
        /// </summary>
        public String CountryCode
        {
            get { return _countryCode; }
            set { _countryCode = value; }
        }

        public String CountryName
        {
            get { return _countryName; }
            set { _countryName = value; }
        }
    }
}
