/*
 * Holds one message as three strings: MessageBody, From and ModifiedDatetimeDiff.
 */
namespace BRIVINIX.Models
{
    public class Message
    {
        public string MessageBody { get; set; }
        public string ModifiedDatetimeDiff { get; set; }
        public string From { get; set; }
    }
}
