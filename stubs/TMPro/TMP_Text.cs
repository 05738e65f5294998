// Stand-in for TMPro (TextMesh Pro package): TMP_Text, TextMeshProUGUI, TextMeshPro, TMP_TextInfo, TMP_InputField: hold what is set, nothing is drawn; the character count skips rich-text tags as TextMesh Pro does.
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        /// <summary>
        /// Any text between a &lt; and the next &gt; counts as a tag here, so "1&lt;2 and 3&gt;4"
        /// counts 2 characters; TextMesh Pro strips only the tags it recognises and shows other
        /// bracketed text as written.
        /// </summary>
        static readonly Regex richTextTag = new Regex("<[^<>]*>");

        [SerializeField] protected string m_text = "";
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected int m_maxVisibleCharacters = 99999;
        private TMP_TextInfo m_textInfo;

        public virtual string text { get => m_text; set => m_text = value ?? ""; }
        public float fontSize { get => m_fontSize; set => m_fontSize = value; }
        public int maxVisibleCharacters { get => m_maxVisibleCharacters; set => m_maxVisibleCharacters = value; }
        /// <summary>
        /// characterCount changes only when ForceMeshUpdate runs, so it keeps its old value after
        /// the text is set; TextMesh Pro also refreshes it whenever it rebuilds the mesh for
        /// rendering.
        /// </summary>
        public TMP_TextInfo textInfo => m_textInfo ??= new TMP_TextInfo();

        public void SetText(string sourceText) => text = sourceText;

        // Regenerates the text information: the characters of the text less its rich-text tags.
        public virtual void ForceMeshUpdate(bool ignoreActiveState = false, bool forceTextReparsing = false)
        {
            textInfo.characterCount = richTextTag.Replace(m_text ?? "", "").Length;
        }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string> { }
        public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] protected string m_Text = "";
        [SerializeField] protected int m_CharacterLimit;
        [SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent m_OnSubmit = new SubmitEvent();
        [SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
        private bool m_AllowInput;

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onSubmit { get => m_OnSubmit; set => m_OnSubmit = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public int characterLimit { get => m_CharacterLimit; set => m_CharacterLimit = Mathf.Max(0, value); }
        public bool isFocused => m_AllowInput;

        public string text { get => m_Text; set => SetText(value, true); }
        void SetText(string value, bool sendCallback)
        {
            value ??= "";
            if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
            if (m_Text == value) return;
            m_Text = value;
            if (sendCallback) m_OnValueChanged.Invoke(m_Text);
        }

        public void ActivateInputField() => m_AllowInput = true;
        public void DeactivateInputField()
        {
            if (!m_AllowInput) return;
            m_AllowInput = false;
            m_OnEndEdit.Invoke(m_Text);
        }
        public override void OnSelect(BaseEventData eventData) { base.OnSelect(eventData); ActivateInputField(); }
        public override void OnDeselect(BaseEventData eventData) { DeactivateInputField(); base.OnDeselect(eventData); }

        // Stand-in only: the player presses enter in the focused field, as the host passes it on.
        public void SubmitText()
        {
            m_OnSubmit.Invoke(m_Text);
            DeactivateInputField();
        }
    }
}
