/*
 * Defines message kinds with fixed numbers, each paired with the string that a serializer reading
 * EnumMember writes and parses instead of the name. The numbers fall in blocks with gaps between
 * them: text messages 1–4, requests 11–14, confirmations, grants and revokes 21–25, rewards 30–33.
 */
using TeldaVik.Qualatia.Api;
using System.Runtime.Serialization;

namespace TeldaVik.Qualatia.Api.Model
{
    #region Request Entities
	/// <summary>
	/// No member has value zero, so default(MessageType) matches no named kind.
	/// </summary>
	public enum MessageType
    {
        /// <summary>
        /// Explicit values keep each numeric form fixed even if members are reordered.
        /// </summary>
        [EnumMember(Value ="text-message")]
        TextMessage = 1,
        
        [EnumMember(Value ="text-message-broadcast-from-parent2parent")]
        TextMessageBroadcastParent2Parents = 2,
        
        [EnumMember(Value ="text-message-broadcast-from-parent2child")]
        TextMessageBroadcastParent2Children = 3,
        
        [EnumMember(Value ="text-message-broadcast-child2parent")]
        TextMessageBroadcastChild2Parents = 4,


        [EnumMember(Value ="request-time-contingent")]
        RequestTimeContingent = 11,
        
        [EnumMember(Value ="request-whitelist-url")]
        RequestWhitelistUrl = 12,
        
        [EnumMember(Value ="request-app-usage-temp")]
        RequestAppUsageTemp = 13,
        
        [EnumMember(Value ="request-app-usage-perm")]
        RequestAppUsagePermanent = 14,


        [EnumMember(Value ="confirm-whitelist")]
        ConfirmWhitelist = 21,
        
        [EnumMember(Value ="confirm-time")]
        ConfirmTime = 22,
        
        [EnumMember(Value ="grant-app-usage-temp")]
        GrantAppUsageTemp = 23,
        
        [EnumMember(Value ="grant-app-usage-perm")]
        GrantAppUsagePerm = 24,
        
        [EnumMember(Value ="revoke-app-usage")]
        RevokeAppUsage = 25,


        [EnumMember(Value ="offer-reward")]
        OfferReward = 30,
        
        [EnumMember(Value ="apply-reward")]
        ApplyReward = 31,
        
        /// <summary>
        /// The wire string here is apply-reward-description, which differs from the member name.
        /// </summary>
        [EnumMember(Value ="apply-reward-description")]
        ApplyRewardAttachement = 32,
        
        [EnumMember(Value ="give-reward")]
        GiveReward = 33,
	}
	#endregion
}
