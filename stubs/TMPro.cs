// Stand-in for TextMeshPro (TMPro): a text and an input field, with only what the game's scripts call.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : Behaviour
    {
        string value = "";
        public string text { get => value; set => this.value = value ?? ""; }
        public Color color = Color.white;
        public float fontSize = 36;
        public bool raycastTarget = true;
        public void SetText(string sourceText) => text = sourceText;
    }

    public class TMP_InputField : Behaviour
    {
        string value = "";
        /// <summary>Never null.</summary>
        public string text { get => value; set => this.value = value ?? ""; }
        /// <summary>Whether typed text goes here.</summary>
        public bool isFocused { get; private set; }
        public void ActivateInputField() => isFocused = true;
        public void DeactivateInputField() => isFocused = false;
    }
}
