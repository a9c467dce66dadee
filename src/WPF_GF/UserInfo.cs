/*
 * Static auto-properties keep one process-wide copy of account profile, contact and device
 * details. Each value stays at its default (null, 0 or false) until other code sets it. No method
 * here resets them together, so a later login must overwrite every field itself. Access is not
 * synchronized.
 */
namespace WPF_GF
{
    public class UserInfo
    {
        public static string username
        {
            get; set;
        }

        public static string name
        {
            get;
            set;
        }

        public static string mobile
        {
            get;
            set;
        }

        public static string email
        {
            get;
            set;
        }

        public static int checkMethod
        {
            get;
            set;
        }

        public static string address
        {
            get;
            set;
        }

        public static string country
        {
            get;
            set;
        }

        public static string area
        {
            get;
            set;
        }

        public static string contact
        {
            get;
            set;
        }

        public static string contactTel
        {
            get;
            set;
        }

        public static string contactMobile
        {
            get;
            set;
        }

        public static string contactEmail
        {
            get;
            set;
        }

        public static bool isMainDevice
        {
            get;
            set;
        }

        public static string deviceRemark
        {
            get;
            set;
        }

        public static int deviceCount
        {
            get;
            set;
        }
    }
}
