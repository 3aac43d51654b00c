// The example host's message window for the `text` scene: it feeds a Typewriter's pages to a Text
// and its ruby to a RubyTextGenerator, the way the game's message window would; submit (7) types the
// page at once, then turns it unless it is the last.
using UnityEngine;
using UnityEngine.UI;

public class MessageWindow : MonoBehaviour
{
    private const int SUBMIT_BUTTON = 7;
    private const int CHARACTERS_IN_LINE = 16;
    private const int LINES = 2;

    [SerializeField] private Text mText = null;
    [SerializeField] private RubyTextGenerator mRubyTextGenerator = null;
    private readonly Typewriter mTypewriter = new Typewriter();

    public string Page { get { return mTypewriter.GetTextInCurrentPage() ?? ""; } }

    public void Say(string message)
    {
        mText.text = "";
        mRubyTextGenerator.Clear();
        mTypewriter.SetText(message, CHARACTERS_IN_LINE, LINES, OnTyped);
        mRubyTextGenerator.Setup(mTypewriter.ArrayRubyData);
    }

    private void Start()
    {
        InputManager.Instance.InputButtonDownCallback += buttons =>
        {
            if (!buttons.Has(SUBMIT_BUTTON)) return;
            if (!mTypewriter.IsCompletedInCurrentPage()) { mTypewriter.TypeAtOnce(); return; }
            if (mTypewriter.IsCompleted()) return;
            mRubyTextGenerator.Clear();
            mTypewriter.ToNextPage();
        };
    }

    private void Update() { mTypewriter.Update(); }

    private void OnTyped(string typed)
    {
        mText.text = typed;
        mRubyTextGenerator.SetCurrentCount(mTypewriter.CurrentCharacterCount);
    }
}
