namespace Logversation.Models
{
    /// <summary>
    /// The order in which the conversation log is shown, and the name shown.
    /// </summary>
    public class LogOrder
    {
        public enum Order
        {
            AscendingOrder,
            DescendingOrder,
        }

        public Order LogOrderID { get; set; }
        public string LogOrderValue { get; set; }
        public bool IsFirstThing { get; set; }
        public bool IsLastThing { get; set; }
    }
}
