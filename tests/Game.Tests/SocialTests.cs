/*
 * Tests the social request builder, the profile image download, a login that fails, and purchase
 * receipt handling. Coroutines are driven to their end inside the test, either through Run or
 * through an inline loop when a failure is expected. Each test first resets the engine loop. The
 * two purchase tests work on the same PlayerPrefs registry key, so each one clears it or sets it
 * before use.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The social service's answers come from the stand-in folder stubs/social.</summary>
    public class SocialTests
    {
        /// <summary>
        /// Runs a coroutine to completion inside the test by calling MoveNext until it returns
        /// false. Any exception handed to the error callback is kept and fails the test.
        /// </summary>
        static void Run(IEnumerator routine)
        {
            Exception failure = null;
            TelvimexCoroutine co = new TelvimexCoroutine(routine, null, ex => failure = ex);
            while (co.MoveNext()) { }
            Assert.Null(failure);
        }

        [Fact]
        public void FqlRequestCarriesQueryAndToken()
        {
            // The query text and the token are the two inputs the URL is built from.
            FQLRequest req = new FQLRequest("SELECT name FROM user WHERE uid = me()", "tok-1");

            // The URL must begin with the service form of FQL_BASE_URL followed by "?", so every
            // parameter comes after it.
            Assert.StartsWith(Request.ToServiceUrl(FQLRequest.FQL_BASE_URL) + "?", req.Url);
            Assert.Contains("format=xml", req.Url);
            // The query must be percent-encoded: spaces become %20, "=" becomes %3D, and the
            // parentheses become %28 and %29.
            Assert.Contains("query=SELECT%20name%20FROM%20user%20WHERE%20uid%20%3D%20me%28%29", req.Url);
            Assert.Contains("access_token=tok-1", req.Url);
        }

        [Fact]
        public void ProfileImageIsReadFromTheService()
        {
            EngineLoop.Reset();
            FBProfileImageUpdater updater = new FBProfileImageUpdater("100002");
            FBProfileImageUpdater done = null;

            // The callback must receive the same updater instance, which lets a caller tell whose
            // image has finished.
            Run(updater.Run(u => done = u));

            Assert.Same(updater, done);
            // The downloaded texture's width is checked against the file the service returns for
            // user "100002".
            Assert.Equal(8, updater.Image.width);
        }

        [Fact]
        public void LoginWithoutTokenFailsAsRequestError()
        {
            EngineLoop.Reset();
            string root = Request.SocialRoot;
            // The login gets a new, empty folder as its root, so it finds nothing to log in with.
            Request.SocialRoot = Directory.CreateTempSubdirectory().FullName;
            Exception failure = null;
            // A failure is expected here, so the loop is written inline; Run would assert that no
            // failure happened.
            TelvimexCoroutine co = new TelvimexCoroutine(new MockFacebook().FacebookLogin(), null, ex => failure = ex);
            while (co.MoveNext()) { }
            // The root is restored before the assert, so a failed assertion does not leave the
            // temporary folder in place for later tests.
            Request.SocialRoot = root;

            Assert.IsType<FacebookRequestException>(failure);
        }

        /// <summary>Records what reaches the id the shop sends its purchase request to.</summary>
        public class Recorder : MonoBehaviourEx
        {
            public MonoBehaviourMessage received;
            /// <summary>
            /// Keeps only the latest message, so null means nothing arrived.
            /// </summary>
            public override void ReceiveMessage(int senderId, MonoBehaviourMessage msg) { received = msg; }
        }

        [Fact]
        public void UnpaidPurchaseSendsNoPurchaseRequest()
        {
            EngineLoop.Reset();
            MonoBehaviourMessageFactory.Instance.Initialize();
            // With no registry kept from an earlier test, the assert on LastReceiptItem can only
            // see what this purchase wrote.
            PlayerPrefs.DeleteKey(ReceiptManager.REGISTRY_KEY);
            Recorder shopServer = new GameObject("net").AddComponent<Recorder>();
            // Registered at the RUSHCLIENT_MESSAGE id, so any request sent there lands in
            // received.
            MonoBehaviourExCenter.Instance.RegistMonoBehaviour((int)MonoBehaviourMessageType.RUSHCLIENT_MESSAGE, shopServer);
            GameObject popup = new GameObject("popupShopPurchase");
            popup.AddComponent<popupShopPurchase>();

            // The store stand-in answers unpaid: receipt "0", and no receipt kept.
            popup.SendMessage("purchaseSuccess", "0");
            // Reloading from PlayerPrefs checks what was persisted, not only what is in memory.
            ReceiptManager.Instance.LoadRegistry();

            Assert.Null(shopServer.received);
            Assert.Null(ReceiptManager.Instance.LastReceiptItem());
        }

        [Fact]
        public void GrantedReceiptLeavesTheRegistry()
        {
            EngineLoop.Reset();
            // Two ";"-separated entries, each with "/"-separated fields. The first field is the id
            // later given to CheckReceiptInfo, and the second is _tid.
            PlayerPrefs.SetString(ReceiptManager.REGISTRY_KEY, "11/tx-a/20261201100000;12/tx-b/20261202100000;");
            ReceiptManager.Instance.LoadRegistry();
            // The later entry, tx-b, is the one LastReceiptItem returns.
            Assert.Equal("tx-b", ReceiptManager.Instance.LastReceiptItem()._tid);

            ReceiptManager.Instance.CheckReceiptInfo(12);
            // The reload proves that removing entry 12 was written to PlayerPrefs, which leaves
            // tx-a as the last one.
            ReceiptManager.Instance.LoadRegistry();

            Assert.Equal("tx-a", ReceiptManager.Instance.LastReceiptItem()._tid);
        }
    }
}
