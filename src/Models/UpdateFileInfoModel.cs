/*
 * Holds the name, version and size of one update file as plain strings. The properties only read
 * and write their backing fields, with no validation and no change notification.
 */
using System;

namespace NordaRo.Models
{
    class UpdateFileInfoModel
    {
        private string _name;
        private string _version;
        private string _size;

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public string Version
        {
            get
            {
                return _version;
            }
            set
            {
                _version = value;
            }
        }

        public string Size
        {
            get
            {
                return _size;
            }
            set
            {
                _size = value;
            }
        }
    }
}
