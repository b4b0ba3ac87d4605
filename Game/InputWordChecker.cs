/*
 * Validates a user-entered word in stages and reports the outcome through one bool callback,
 * opening an error window when a stage rejects it. After setup supplies the window host and the
 * message texts, check or checkPermitEmpty stores the word, font, type and callback in fields. It
 * then rejects blank or placeholder input and matches the trimmed word against a local table. A
 * word that passes goes to a queued server validation, and if the server accepts it, a coroutine
 * confirms the font can render every character before calling back true. The in-progress state
 * lives in fields until reset clears it, so a new check overwrites an unfinished one, and setup
 * must run first.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class InputWordChecker
{
    /// <summary>
    /// Receives true only when every stage passed; it receives false for any rejection, including a
    /// missing window host or an empty session id.
    /// </summary>
    public delegate void Callback(bool result);

    /// <summary>
    /// Selects which local table categories and which server check value apply; None matches no
    /// table entry locally but is sent to the server the same way as Name.
    /// </summary>
    public enum NgType
    {
        None = 0,
        Name,
        Comment,
        Chat
    }

    /// <summary>
    /// Ids read by setup; the ng pair supplies the message for a matched word, the bad pair the
    /// message for blank, placeholder or unrenderable input.
    /// </summary>
    public static readonly string ngWindowId_g = "window_079";
    public static readonly string badWindowId_g = "window_080";
    public static readonly string ngResourceId_g = "resource_014";
    public static readonly string badResourceId_g = "resource_015";

    /// <summary>
    /// Holds the prefab path and the two title, text and button sets that openErrorWindow chooses
    /// between.
    /// </summary>
    private class MessageWindow
    {
        public string prefabName = string.Empty;

        public string ngTitle = string.Empty;

        public string ngText = string.Empty;

        public string ngButtonText = string.Empty;

        public string badTitle = string.Empty;

        public string badText = string.Empty;

        public string badButtonText = string.Empty;

        public MessageWindow(string prefabName,
                   string ngTitle, string ngText, string ngButtonText,
                   string badTitle, string badText, string badButtonText)
        {
            this.prefabName = prefabName;
            this.ngTitle = ngTitle;
            this.ngText = ngText;
            this.ngButtonText = ngButtonText;
            this.badTitle = badTitle;
            this.badText = badText;
            this.badButtonText = badButtonText;
        }
    }

    /// <summary>
    /// Number of characters fontSearch tests before yielding a frame.
    /// </summary>
    private const int CHECK_PAR_ROOP = 2;

    /// <summary>
    /// Table category values: NG_NAME_CHAT entries apply to every type checked locally, NG_NAME
    /// entries only to Name; the same values are sent to the server as the check type, and isNgWord
    /// compares them against a float category.
    /// </summary>
    private const int NG_NAME_CHAT = 1;
    private const int NG_NAME = 2;

    private Callback callback_;

    private Ng_WordTableAccessor ngWordTableAccessor_ = null;
    /// <summary>
    /// Created on first access and reused by every later isNgWord call.
    /// </summary>
    private Ng_WordTableAccessor NgWordTableAccessor
    {
        get
        {
            if (ngWordTableAccessor_ == null)
            {
                ngWordTableAccessor_ = new Ng_WordTableAccessor();
            }
            return ngWordTableAccessor_;
        }
    }

    /// <summary>
    /// Prefab paths chosen by the isFirstRead flag of setup.
    /// </summary>
    private readonly string commomMessageWindow_ = "modalWindowLayer/CommonMessageWindow";
    private readonly string firstReadCommonMessageWindow_ = "modalWindowLayer/FirstReadCommonMessageWindow";

    private WindowMonoBehaviour windowMonoBehaviour_;

    private MessageWindow messageWindow_;
    /// <summary>
    /// Placeholder text that counts as bad input; setup takes it from the same source as the
    /// messages.
    /// </summary>
    private string emptyId_;

    private string word_;
    private Font font_;

    private NgType ngType_;

    /// <summary>
    /// When true, fontSearch shows the "Effect" waiting indicator during the character scan and
    /// clears it afterwards.
    /// </summary>
    private bool waitEffect_ = true;

    //--------------------------------------------------------

    public InputWordChecker()
    {
        windowMonoBehaviour_ = null;
    }

    /// <summary>
    /// Replaces every wave dash with a fullwidth tilde so the two similar-looking characters end up
    /// identical; it is static and needs no setup.
    /// </summary>
    public static string convertCharacterCode(string text)
    {
        return text.Replace("〜", "～");
    }

    /// <summary>
    /// Must be called before any check, otherwise windowMonoBehaviour_ stays null and every check
    /// fails at once. With isFirstRead the texts come from the resources message table by suffixed
    /// ids and include button labels; otherwise they come from UiHelper and both button labels are
    /// null.
    /// </summary>
    public void setup(WindowMonoBehaviour windowMonoBehaviour, bool isFirstRead = false)
    {
        windowMonoBehaviour_ = windowMonoBehaviour;
        messageWindow_ = new MessageWindow(
            (isFirstRead == false) ? commomMessageWindow_ : firstReadCommonMessageWindow_,
            (isFirstRead == false) ? UiHelper.getWindowMessageTitle(ngWindowId_g) : getResourceTitle(ngResourceId_g),
            (isFirstRead == false) ? UiHelper.getWindowMessageText(ngWindowId_g) : getResourceText(ngResourceId_g),
            (isFirstRead == false) ? null : getResourceButtonText(ngResourceId_g),
            (isFirstRead == false) ? UiHelper.getWindowMessageTitle(badWindowId_g) : getResourceTitle(badResourceId_g),
            (isFirstRead == false) ? UiHelper.getWindowMessageText(badWindowId_g) : getResourceText(badResourceId_g),
            (isFirstRead == false) ? null : getResourceButtonText(badResourceId_g));
        emptyId_ = (isFirstRead == false) ? HomeDefines.nullCharacterConversion : Singleton<ResourcesMessageTableAccessor>.Instance.getMessage("resource_016_null_character_conversion");
    }

    /// <summary>
    /// Runs the stages in order and stops at the first failure: missing host, then bad input (bad
    /// message), then a local table match (ng message). If all pass, the server check continues
    /// asynchronously and the callback fires later from userValidateInputCallback or fontSearch.
    /// </summary>
    public void check(string word, Font font, NgType ngType, Callback callback, bool waitEffect = true)
    {
        callback_ = callback;
        word_ = word;
        font_ = font;
        ngType_ = ngType;

        waitEffect_ = waitEffect;

        if (null == windowMonoBehaviour_)
        {
            Debug.LogWarning("please WindowMonoBehaviour for InputWordChecker");

            if (callback_ != null)
            {
                callback_(false);
            }
            return;
        }

        // 不正な値のチェック
        if (isBadWord() == true)
        {
            openErrorWindow(false);

            if (callback_ != null)
            {
                callback_(false);
            }
            return;
        }

        // NGワードが無いかチェック
        if (isNgWord() == true)
        {
            openErrorWindow(true);

            if (callback_ != null)
            {
                callback_(false);
            }
            return;
        }

        userValidateInput();
    }

    /// <summary>
    /// Same stages as check, but a null word becomes empty and an empty word is allowed; each early
    /// failure also clears the stored state through reset after calling a non-null callback.
    /// </summary>
    public void checkPermitEmpty(string word, Font font, NgType ngType, Callback callback, bool waitEffect = true)
    {
        callback_ = callback;
        word_ = word ?? string.Empty;
        font_ = font;
        ngType_ = ngType;

        waitEffect_ = waitEffect;

        if (null == windowMonoBehaviour_)
        {
            Debug.LogWarning("please WindowMonoBehaviour for InputWordChecker");

            if (callback_ != null)
            {
                callback_(false);
                reset();
            }
            return;
        }

        // 不正な値のチェック
        if (isBadWordPermitEmpty() == true)
        {
            openErrorWindow(false);

            if (callback_ != null)
            {
                callback_(false);
                reset();
            }
            return;
        }

        // NGワードが無いかチェック
        if (isNgWord() == true)
        {
            openErrorWindow(true);

            if (callback_ != null)
            {
                callback_(false);
                reset();
            }
            return;
        }

        userValidateInput();
    }

    /// <summary>
    /// Sets the window arguments before opening the prefab so the new window can read them; the
    /// array holds title, text, a null third entry and the button label, with an empty label passed
    /// as null. Without a host nothing opens.
    /// </summary>
    public void openErrorWindow(bool isNgWord)
    {
        if (null != windowMonoBehaviour_)
        {
            string title = (isNgWord == true) ? messageWindow_.ngTitle : messageWindow_.badTitle;
            string text = (isNgWord == true) ? messageWindow_.ngText : messageWindow_.badText;
            string buttonText = (isNgWord == true) ? messageWindow_.ngButtonText : messageWindow_.badButtonText;
            WindowSystem.SetArguments(new object[] { title, text, null, ((string.IsNullOrEmpty(buttonText) == false) ? buttonText : null) });
            windowMonoBehaviour_.openWindow(messageWindow_.prefabName);
        }
    }


    /// <summary>
    /// Rejects null, empty and whitespace-only words, and words that equal the placeholder once
    /// trimmed; for example " x " passes while "   " fails.
    /// </summary>
    private bool isBadWord()
    {
        bool result = false;

        if (string.IsNullOrEmpty(word_) == true)
        {
            result = true;
        }

        if (isNullOrWhiteSpace(word_) == true)
        {
            result = true;
        }

        if (word_ != null && word_.Trim() == emptyId_)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Lets "" through but rejects a non-empty word that trims to nothing, and a word that equals
    /// the placeholder exactly, without trimming.
    /// </summary>
    private bool isBadWordPermitEmpty()
    {
        bool result = false;

        if (word_ != null &&
            0 < word_.Length)
        {
            if (word_.Trim() == string.Empty)
            {
                result = true;
            }
        }

        if (word_ == emptyId_)
        {
            result = true;
        }

        return result;
    }

    /// <summary>
    /// Compares the trimmed word for whole-string equality with each table entry whose category
    /// applies to ngType_ and returns at the first match; a word that only contains an entry passes
    /// here and goes on to the server check.
    /// </summary>
    private bool isNgWord()
    {
        for (int key_count = 0; key_count < NgWordTableAccessor.Keys.Length; ++key_count)
        {
            float category = NgWordTableAccessor.getCategory(NgWordTableAccessor.Keys[key_count]);
            string ngWord = NgWordTableAccessor.getText(NgWordTableAccessor.Keys[key_count]);
            switch (ngType_)
            {
                case NgType.None:
                    break;

                case NgType.Name:
                    if (category == NG_NAME_CHAT ||
                        category == NG_NAME)
                    {
                        if (word_.Trim() == ngWord)
                        {
                            return true;
                        }
                    }
                    break;

                case NgType.Comment:
                case NgType.Chat:
                    if (category == NG_NAME_CHAT)
                    {
                        if (word_.Trim() == ngWord)
                        {
                            return true;
                        }
                    }
                    break;
            }
        }
        return false;
    }

    /// <summary>
    /// Coroutine started only after the server accepts the word. It stops at the first character
    /// the font lacks and otherwise yields after every CHECK_PAR_ROOP characters, so a 5-character
    /// word yields after the 2nd and 4th and finishes in the third frame. Afterwards it opens the
    /// bad-input window on failure, calls back with the result and resets.
    /// </summary>
    private IEnumerator fontSearch()
    {
        char[] charArray = word_.ToCharArray();

        bool isOk = true;

        if (waitEffect_)
        {
            GUIEffectManager.playWaiting("Effect", false);
        }

        int roop = 0;
        for (int i = 0; i < charArray.Length; ++i)
        {
            ++roop;

            if (font_.HasCharacter(charArray[i]) == false)
            {
                isOk = false;
                break;
            }

            if (CHECK_PAR_ROOP <= roop)
            {
                roop = 0;
                yield return null;
            }
        }

        if (isOk == false)
        {
            openErrorWindow(false);
        }

        if (callback_ != null)
        {
            callback_(isOk);
            reset();
        }

        if (waitEffect_)
        {
            GUIEffectManager.clear("Effect");
        }
    }

    /// <summary>
    /// Maps the type to the server check value (None and Name to NG_NAME, Comment and Chat to
    /// NG_NAME_CHAT) and queues the request; word_ is read when the queued delegate runs, not when
    /// it is queued.
    /// </summary>
    private void userValidateInput()
    {
        int checkType = 0;

        switch (ngType_)
        {
        case NgType.None:
        case NgType.Name:
            checkType = NG_NAME;
            break;

        case NgType.Comment:
        case NgType.Chat:
            checkType = NG_NAME_CHAT;
            break;
        }

        ServiceLocator<RpcQueue>.Instance.sequential(
            delegate (object sender) // queueからコール
            {
                // The queue passes the web client in as the sender.
                WebApi.Client client = (WebApi.Client)sender;
                // Without a session the request is skipped and the check fails.
                if (string.Empty == client.SessionId)
                {
                    if (callback_ != null)
                    {
                        callback_(false);
                        reset();
                    }
                    return;
                }
                else
                {
                    //サーバAPI通信開始
                    client.userValidateInput(word_, checkType, userValidateInputCallback);
                }
                return;
            });
    }

    /// <summary>
    /// On success the font scan runs as a coroutine on the host set by setup; on failure the ng
    /// message opens and the callback gets false.
    /// </summary>
    private void userValidateInputCallback(object result)
    {
        WebApi.Decoder.User.ValidateInput responce = (WebApi.Decoder.User.ValidateInput)result;
        if (responce.Result.Success == true)
        {
            windowMonoBehaviour_.StartCoroutine(fontSearch());
        }
        else
        {
            // NGワードが含まれる場合
            openErrorWindow(true);
            if (callback_ != null)
            {
                callback_(false);
                reset();
            }
        }

    }

    /// <summary>
    /// Clears the per-check fields so a finished check keeps no word, font or callback; waitEffect_
    /// stays as it was until the next check sets it.
    /// </summary>
    private void reset()
    {
        callback_ = null;

        word_ = null;
        font_ = null;

        ngType_ = NgType.None;
    }

    /// <summary>
    /// Treats null as blank; whitespace is judged through Trim.
    /// </summary>
    private bool isNullOrWhiteSpace(string value)
    {
        return value == null || value.Trim() == string.Empty;
    }

    /// <summary>
    /// This method and the two below it build message ids by appending fixed suffixes to a resource
    /// id; setup uses them in first-read mode.
    /// </summary>
    private string getResourceTitle(string id)
    {
        return Singleton<ResourcesMessageTableAccessor>.Instance.getMessage(id + "_title");
    }

    private string getResourceText(string id)
    {
        return Singleton<ResourcesMessageTableAccessor>.Instance.getMessage(id + "_01");
    }
    private string getResourceButtonText(string id)
    {
        return Singleton<ResourcesMessageTableAccessor>.Instance.getMessage(id + "_button_confirm");
    }
}
