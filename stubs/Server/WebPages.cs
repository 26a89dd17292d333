// Stand-in for the game's web-view pages: each page answers with the JSON message that the page would
// send back to the game through Unity.call, computed from the query and the user's state.
using System.Collections.Specialized;

public class WebPages
{
    readonly ApiServer api_;

    public WebPages(ApiServer api)
    {
        api_ = api;
    }

    // 該当するページがなければ null
    public string Handle(string page, NameValueCollection query)
    {
        return null;
    }
}
