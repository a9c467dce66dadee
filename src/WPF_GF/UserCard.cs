/*
 * Static auto-properties hold one shared set of card values for the whole process: dates as
 * strings and counts as ints, each null or 0 until assigned.
 */
namespace WPF_GF
{
    public class UserCard
    {
        public static int cardType
        {
            get; set;
        }

        public static string activeTime
        {
            get; set;
        }

        public static string endTime
        {
            get;set;
        }

        public static int validMethod
        {
            get;set;
        }

        public static int remainCount
        {
            get;  set;
        }

        public static int equipmentCount
        {
            get;  set;
        }

        public static int attachedCardCount
        {
            get; set;
        }
    }
}
