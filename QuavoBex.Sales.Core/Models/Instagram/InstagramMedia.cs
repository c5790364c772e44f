/*
 * Models for deserializing a page of Instagram media, which is a list of post data plus Before and
 * After cursor strings that mark the page's bounds.
 */
using System.Collections.Generic;

namespace QuavoBex.Sales.Core.Models.Instagram
{
    public class InstagramMediaResponse
    {
        public List<InstagramPostData> Data { get; set; }
        public InstagramPaging Paging { get; set; }
    }

    public class InstagramPaging 
    {
        public InstagramPagingCursors Cursors { get; set; }
    }

    public class InstagramPagingCursors 
    {
        public string Before { get; set; }
        public string After { get; set; }
    }
}
