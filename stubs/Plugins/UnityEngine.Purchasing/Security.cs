// Stand-in for the in-app purchasing plug-in's receipt check (UnityEngine.Purchasing.Security): accepts only the stand-in store's own receipts.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace UnityEngine.Purchasing.Security
{
    /// <summary>
    /// Returns an empty array here; the generated classes return key data for the validator.
    /// </summary>
    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }

    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    internal class StandInReceipt : IPurchaseReceipt
    {
        public string productID { get; internal set; }
        public DateTime purchaseDate { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class CrossPlatformValidator
    {
        readonly string m_BundleId;

        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { m_BundleId = appBundleId; }

        /// <summary>Throws IAPSecurityException unless this process's stand-in store issued the receipt for this app.</summary>
        public IPurchaseReceipt[] Validate(string receipt)
        {
            if (receipt == null || !StandInStore.s_Issued.Contains(receipt)) throw new IAPSecurityException("Receipt not issued by this store");
            Dictionary<string, string> r = JsonSerializer.Deserialize<Dictionary<string, string>>(receipt);
            if (r["store"] != StandInStore.Marker || r["bundleId"] != m_BundleId) throw new IAPSecurityException("Receipt is for another store or app");
            return new IPurchaseReceipt[] { new StandInReceipt {
                productID = r["productId"], transactionID = r["transactionId"],
                purchaseDate = DateTime.Parse(r["purchaseDate"], null, System.Globalization.DateTimeStyles.RoundtripKind) } };
        }
    }
}
