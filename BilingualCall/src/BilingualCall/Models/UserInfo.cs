using System;

namespace BilingualCall.Models
{
    /// <summary>
    /// Holds the logged-in user's data. Every property can be null. Start parses Detail as JSON,
    /// and Conn is sent to the helpers in the session settings.
    /// </summary>
    [Serializable]
    public sealed class UserInfo
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string? UserId { get; set; }
        /// <summary>
        /// 用户GUID
        /// </summary>
        public string? UserGuid { get; set; }
        /// <summary>
        /// 产品名称
        /// </summary>
        public string? ProductName { get; set; }
        /// <summary>
        /// 产品版本
        /// </summary>
        public string? ProductVersion { get; set; }
        /// <summary>
        /// 邀请码
        /// </summary>
        public string? Code { get; set; }
        /// <summary>
        /// 机器代码
        /// </summary>
        public string? Conn { get; set; }
        /// <summary>
        /// 相关信息
        /// </summary>
        public string? Detail { get; set; }
        /// <summary>
        /// 播主码
        /// </summary>
        public string? DiscountCode { get; set; }

        /// <summary>
        /// No description is given for this field; it sits beside Conn, which is described as the
        /// machine code.
        /// </summary>
        public string? MacAddress { get; set; }
        /// <summary>
        /// 收费模式
        /// </summary>
        public string? ChargeModes { get; set; }
    }
}
