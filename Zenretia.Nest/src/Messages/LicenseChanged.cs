namespace Zenretia.Nest.Messages
{
    /// <summary>
    /// 许可值改变
    /// </summary>
    public class LicenseChanged
    {
        private readonly string _userID;
        private readonly string _license;
        private readonly string _version;
        /// <summary>
        /// 许可值改变
        /// </summary>
        /// <param name="userID">用户的ID</param>
        /// <param name="license">许可值</param>
        /// <param name="version">(限版本)产品的类型</param>
        public LicenseChanged(string userID, string license, string version)
        {
            this._userID = userID;
            this._license = license;
            this._version = version;
        }
        /// <summary>
        /// 用户的ID
        /// </summary>
        public string UserID => _userID;
        /// <summary>
        /// 新许可值
        /// </summary>
        public string License => _license;
        /// <summary>
        /// (限版本)产品的类型
        /// </summary>
        public string Version => _version;
    }
}
