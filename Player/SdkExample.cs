// The platform SDK's example in the "sdkmenu" scene: a button for each REST request group and each native
// relay of Torvatra, taking the person id and the text of its two fields; each logs the reply.
using System;
using System.Collections.Generic;
using System.Linq;
using TORVATRA.Unity;
using TORVATRA.Unity.Api;
using UnityEngine;

/// <summary>
/// The SDK example: REST requests (Torvatra.RequestApi), native relays, and the side menu of the scene's
/// MenuButton and Container, which a swipe (TouchScript) or the button (Torvatra.OnClickMenuButton) slides.
/// </summary>
public class SdkExample : MonoBehaviour
{
    /// <summary>makeRequest relays the path of its callback URL to the game's server.</summary>
    private const string GameUrl = "http://game/";

    private string pid_ = "1002";
    private string text_ = "クラン募集 café";
    /// <summary>
    /// Edited by the second text field; it is the activity text, the message body, the payment and
    /// item message, the user text to store, the network error dialog's text and the "name" form
    /// value of the second makeRequest.
    /// </summary>
    private bool menuButton_ = true;
    private bool flickRight_;
    /// <summary>
    /// Keeps the first payment of the last successful payment reply, so the transaction dialog
    /// button has something to open; it stays null until such a reply arrives.
    /// </summary>
    private TorvatraPayment payment_;
    private Animator menu_;

    /// <summary>
    /// The menu button's click finds the Torvatra component at click time rather than caching it,
    /// and the animator read here is the one OnGUI reports as open or closed.
    /// </summary>
    void Start()
    {
        GameObject.Find("MenuButton").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => FindObjectOfType<Torvatra>().OnClickMenuButton());
        menu_ = GameObject.Find("Container").GetComponent<Animator>();
        // The same handler is unregistered in OnDestroy, so the listener is removed together with
        // this object.
        Torvatra.RegisterTaskEventListener(onTaskEvent);
    }

    void OnDestroy()
    {
        Torvatra.UnregisterTaskEventListener(onTaskEvent);
    }

    private void onTaskEvent(object sender, TaskEventArgs e)
    {
        Debug.Log("sdk task event: " + e.ClassType + " " + e.EventType + (e.Error != null ? " " + e.Error.Message : ""));
    }

    /// <summary>Logs a reply: its status, then what it holds, or the error text.</summary>
    private static void log<T>(string what, T reply, Func<T, string> content) where T : TorvatraResponse
    {
        // The status prints as its number, and content runs only when IsSuccess is true, so the
        // callers' lambdas may index into reply lists such as Payments[0] or UserTexts[0] without
        // checking for a failed reply.
        Debug.Log("sdk " + what + ": " + (int)reply.ResponseCode + " " + (reply.IsSuccess ? content(reply) : reply.ErrorMessage));
    }

    private static string people(TorvatraPeopleResponse reply)
    {
        return string.Join(", ", reply.Persons.Select(p => p.Id + " " + p.Nickname));
    }

    void OnGUI()
    {
        // OnGUI runs on every GUI event, so the fields, label and toggles are rebuilt each pass,
        // and a button returns true only on the pass that handles its click.
        pid_ = GUILayout.TextField(pid_);
        text_ = GUILayout.TextField(text_);
        GUILayout.Label("side menu " + (menu_.GetBool("isCenter") ? "open" : "closed") + ", widget " + Torvatra.WidgetRect);
        var shown = GUILayout.Toggle(menuButton_, "menu button");
        // The toggle's result is compared with the stored field, so ShowMenuButton is called only
        // when the user flips it; the assignment stores the new value and passes it in one step.
        if (shown != menuButton_) Torvatra.ShowMenuButton(menuButton_ = shown);
        var right = GUILayout.Toggle(flickRight_, "flick from the right");
        if (right != flickRight_) Torvatra.SetFlickPosition((flickRight_ = right) ? FlickPosition.Right : FlickPosition.Left);

        if (GUILayout.Button("people"))
        {
            // Execute returns the reply directly, so each button logs its results within the same
            // click; the profile and person replies share the people formatter.
            log("profile", Torvatra.RequestApi.RequestProfile().Execute(), people);
            log("person " + pid_, Torvatra.RequestApi.RequestPerson(pid_).Execute(), people);
        }
        if (GUILayout.Button("activity"))
        {
            // GameUrl is given for all three URL arguments of the activity post.
            log("activity", Torvatra.RequestApi.PostActivity(text_, GameUrl, GameUrl, GameUrl).Execute(), r => "posted");
        }
        if (GUILayout.Button("message"))
        {
            log("message to " + pid_, Torvatra.RequestApi.PostMessage("Hello", text_, new List<string> { pid_ }, null).Execute(), r => "sent");
        }
        if (GUILayout.Button("payment"))
        {
            var payment = new TorvatraPayment { CallbackUrl = GameUrl + "payment", FinishPageUrl = GameUrl, Message = text_ };
            payment.PaymentItems.Add(new TorvatraPaymentItem("Gem x10", 100, 1, GameUrl + "gem.png", text_));
            // payment_ is set inside the content lambda, which log calls only for a successful
            // reply, so a failed payment leaves the earlier payment in place.
            log("payment", Torvatra.RequestApi.PostPayment(payment).Execute(), r => (payment_ = r.Payments[0]).PaymentId + " " + payment_.Status);
        }
        if (GUILayout.Button("ignore list"))
        {
            log("ignore list", Torvatra.RequestApi.RequestIgnorelist(0, 10).Execute(), r => string.Join(", ", r.Ignorelist.Select(i => i.TargetId)));
            // The user counts as ignored when the check reply's list has any entry.
            log("ignored " + pid_, Torvatra.RequestApi.CheckIgnoredUser(pid_).Execute(), r => r.Ignorelist.Count > 0 ? "yes" : "no");
        }
        if (GUILayout.Button("user text"))
        {
            var created = Torvatra.RequestApi.PostUserText(text_).Execute();
            log("user text created", created, r => r.UserTexts[0].TextId + " " + r.UserTexts[0].Data);
            // The read and the delete run only after a successful create, because both need the
            // text id from the create reply.
            if (created.IsSuccess)
            {
                var id = created.UserTexts[0].TextId;
                log("user text read", Torvatra.RequestApi.RequestUserText(id).Execute(), r => r.UserTexts[0].Data + " " + r.UserTexts[0].Status);
                log("user text deleted", Torvatra.RequestApi.DeleteUserText(id).Execute(), r => id);
            }
        }
        if (GUILayout.Button("thumbnail"))
        {
            log("thumbnail of " + pid_, Torvatra.RequestApi.RequestThumbnail(pid_, ThumbnailSize.Medium, false).Execute(), r => string.Join(", ", r.Thumbnails.Select(t => t.Url)));
        }
        if (GUILayout.Button("makeRequest"))
        {
            // The first request sends an empty form; the second sends one field, "name", taken
            // from the second text field.
            log("makeRequest", Torvatra.RequestApi.PostMakeRequest(GameUrl + "server/maintenance_status", new Dictionary<string, string>()).Execute(), r => r.Code + " " + r.Data);
            var form = new Dictionary<string, string> { { "name", text_ } };
            log("makeRequest with post data", Torvatra.RequestApi.PostMakeRequest(GameUrl + "debug/account/login_by_name", form).Execute(), r => r.Code + " " + r.Data);
        }

        if (GUILayout.Button("invite dialog")) Torvatra.OpenInviteDialog();
        if (GUILayout.Button("transaction dialog (web view)"))
        {
            // Opening the dialog needs a payment from the payment button first; without one, only
            // a hint is logged.
            if (payment_ == null) Debug.Log("sdk transaction dialog: make a payment first");
            else payment_.OpenTransactionDialog();
        }
        if (GUILayout.Button("show widget")) Torvatra.showTorvatraUIWidget();
        if (GUILayout.Button("hide widget")) Torvatra.hideTorvatraUIWidget(false);
        if (GUILayout.Button("network error dialog")) Torvatra.ShowNetworkErrorDialog("Network error", text_);
    }
}
