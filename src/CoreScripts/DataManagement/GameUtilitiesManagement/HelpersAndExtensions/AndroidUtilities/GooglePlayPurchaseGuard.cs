/*
 * Checks an RSA signature over the UTF-8 bytes of a purchase JSON string, using a public key given
 * in XML form and SHA-1 hashing.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace CoreScripts.DataManagement.GameUtilitiesManagement.HelpersAndExtensions.AndroidUtilities
{
    public static class GooglePlayPurchaseGuard {
        public static bool Verify(string purchaseJson, string base64Signature, string xmlPublicKey)
        {
            using (var rsaProviderRsa = new RSACryptoServiceProvider())
            {
                try
                {
                    rsaProviderRsa.FromXmlString(xmlPublicKey);
                    var sig = Convert.FromBase64String(base64Signature);
                    var sha1 = new SHA1Managed();
                    var srcMsg = Encoding.UTF8.GetBytes(purchaseJson);
                    return rsaProviderRsa.VerifyData(srcMsg, sha1, sig);
                }
                catch (Exception e) {
                    Debug.Log(e);
                }
                return false;
            }
        }
    }
}
