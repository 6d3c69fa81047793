/*
 * One display entry of a promotion tile: description, url, value path and a game-based flag.
 */
namespace ZalteRio.Models.HomePage
{
    public class DisplayValueResponse
    {
        public string description { get; set; }
        public bool gameBased { get; set; }
        public string url { get; set; }
        public string valuePath { get; set; }
    }
}
