/*
 * Builds two RSA providers from fixed XML key strings once, on the first read of Instance, and
 * hands the same two provider objects to every caller.
 */
using System;
using System.Security.Cryptography;

namespace DORVODOR.CoreLib
{
    public class RSAProviderSingleton
    {
        RSACryptoServiceProvider intelrsa = null;
        RSACryptoServiceProvider tpvrsa = null;

        private RSAProviderSingleton()
        {
            // FromXmlString replaces the key created for the requested size with the imported one,
            // so the effective key comes from the XML.
            intelrsa = new RSACryptoServiceProvider(384);
            intelrsa.FromXmlString(IntelEncryptionKey);

            tpvrsa = new RSACryptoServiceProvider(384);
            tpvrsa.FromXmlString(BRISALIOEncryptionKey);
        }

        private static RSAProviderSingleton instance = null;
        private static readonly object instance_lock = new Object();
        static public RSAProviderSingleton Instance
        {
            get
            {
                // Because creation happens under instance_lock, concurrent first callers share one
                // instance and each key is imported only once.
                lock (instance_lock)
                {
                    if (instance == null)
                    {
                        instance = new RSAProviderSingleton();
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// Returns the shared provider field itself, so every caller works with the same object.
        /// </summary>
        public RSACryptoServiceProvider IntelRSA
        {
            get
            {
                return intelrsa;
            }
        }

        public RSACryptoServiceProvider TPVRSA
        {
            get
            {
                return tpvrsa;
            }
        }

        static string IntelEncryptionKey
        {
            get
            {
                return "<RSAKeyValue>FIRST_RSA_KEY_XML_PLACEHOLDER</RSAKeyValue>";
            }
        }
        static string BRISALIOEncryptionKey
        {
            get
            {
                return "<RSAKeyValue>SECOND_RSA_KEY_XML_PLACEHOLDER</RSAKeyValue>";
            }
        }
    }
}
