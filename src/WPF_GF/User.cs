/*
 * Holds session values as static auto-properties, so all code reads and writes one shared copy
 * without creating an instance. Each value keeps its type default (0, null or false) until some
 * code assigns it, and nothing here synchronizes access across threads. Besides login and device
 * identifiers, it keeps a width, a height, two coordinate pairs and a sort setting.
 */
namespace WPF_GF
{
    public class User
    {
        public static int platformType
        {
            get;
            set;
        }

        public static int isWeb
        {
            get;
            set;
        }

        public static int userID
        {
            get;
            set;
        }

        public static int loginID
        {
            get;
            set;
        }

        public static string SrcImgID
        {
            get;
            set;
        }

        public static string rand
        {
            get;
            set;
        }

        public static string checkCode
        {
            get;
            set;
        }

        public static string devID
        {
            get;
            set;
        }

        public static string TaskID
        {
            get;
            set;
        }

        public static bool IsRead
        {
            get;
            set;
        }

        public static int width
        {
            get;
            set;
        }

        public static int height
        {
            get;
            set;
        }

        /// <summary>
        /// x1, y1, x2 and y2 are doubles while width and height are ints, so combining them needs a
        /// conversion.
        /// </summary>
        public static double x1
        {
            get;
            set;
        }

        public static double y1
        {
            get;
            set;
        }

        public static double x2
        {
            get;
            set;
        }

        public static double y2
        {
            get;
            set;
        }

        public static int SortType
        {
            get;
            set;
        }
    }
}
