using System;
using System.Collections.Generic;
using System.Web;

namespace Zenretia.Login.Models {
    public class AppUrl {
        public string Original { get; }
        public string Action { get; }
        public string MdID { get; }
        public string SessionKey { get; }
        public string ItID { get; }
        public int? IoNo { get; }
        public int? CartID { get; }

        public bool UseSessionLogin => !string.IsNullOrEmpty(SessionKey) && Action == "lg";
        public bool UseWebDownload => !string.IsNullOrEmpty(ItID) && Action == "dn" || (IoNo != null || CartID != null);

        public AppUrl(string[] args) {
            if (args.Length != 2)
                return;

            Original = HttpUtility.UrlDecode(args[1]);

            var url = Original;
            if (!url.Contains("//"))
                return;

            url = url.Remove(0, url.IndexOf("//") + "//".Length);

            // "//" 이 이후 결과를 '/'로 분리
            // [0] action
            // [1] query params
            var actionSplit = url.Split('/', StringSplitOptions.RemoveEmptyEntries);
            if (actionSplit.Length != 2)
                return;

            Action = actionSplit[0];

            var queryParams = ParseQueryString(actionSplit[1]);
            if (queryParams.TryGetValue("mdid", out var mdid))
                MdID = mdid;
            if (queryParams.TryGetValue("itid", out var itid))
                ItID = itid;
            if (queryParams.TryGetValue("ses", out var ses))
                SessionKey = ses;
            if (queryParams.TryGetValue("io", out var io) && int.TryParse(io, out var ioNo))
                IoNo = ioNo;
            if (queryParams.TryGetValue("cart", out var cart) && int.TryParse(cart, out var cartID))
                CartID = cartID;
        }

        static Dictionary<string, string> ParseQueryString(string queryString) {
            var params_ = new Dictionary<string, string>();

            var pairs = queryString.Split('&', StringSplitOptions.RemoveEmptyEntries);
            // [0] key
            // [1] value
            foreach (var pair in pairs) {
                var keyValue = pair.Split('=', StringSplitOptions.RemoveEmptyEntries);
                if (keyValue.Length == 2)
                    params_.Add(keyValue[0], keyValue[1]);
            }

            return params_;
        }
    }
}
