/*
 * Text and link for a refer-a-friend screen: the referral code, title, description, share button
 * text and link, plus an error message.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class ReferaFriendDto
    {
        public string ReferFriendCode { get; set; }
        public string ErrorMsg { get; set; }
        public string ReferFriendTitle { get; set; }
        public string ShareLinkBtnText { get; set; }
        public string ReferFriendLink { get; set; }
        public string ReferFriendDescription { get; set; }
    }
}
