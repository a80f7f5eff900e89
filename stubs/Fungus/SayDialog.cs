// Stand-in for Fungus dialogue output (SayDialog, Writer, TextAdapter, Character, CustomTag): Say() puts the text in
// the story text object at once and calls onComplete then, or, when waiting for input, after the player continues
// (host: sayDialog.writer.OnNextLineEvent(), e.g. from the next button's onClick). With FadeWhenDone the dialog hides
// itself (SetActive(false)) shortly after it stops writing, as the real fade ends.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Fungus
{
    /// <summary>Reads and writes the text of whatever text component (a writable string "text") a GameObject holds.</summary>
    public class TextAdapter
    {
        protected Component textComponent;
        protected PropertyInfo textProperty;
        protected string fallbackText = "";

        public virtual void InitFromGameObject(GameObject go, bool includeChildren = false)
        {
            textComponent = null;
            textProperty = null;
            if (go == null)
            {
                return;
            }
            foreach (var component in includeChildren ? go.GetComponentsInChildren<Component>(true) : go.GetComponents<Component>())
            {
                var property = component == null ? null : component.GetType().GetProperty("text", typeof(string));
                if (property != null && property.CanWrite)
                {
                    textComponent = component;
                    textProperty = property;
                    return;
                }
            }
        }

        public virtual string Text
        {
            get { return textProperty == null ? fallbackText : (string)textProperty.GetValue(textComponent) ?? ""; }
            set { if (textProperty == null) { fallbackText = value; } else { textProperty.SetValue(textComponent, value); } }
        }
    }

    public class Writer : MonoBehaviour
    {
        public GameObject targetTextObject;

        protected TextAdapter textAdapter;
        protected Action onComplete;

        public virtual bool IsWaitingForInput { get; protected set; }

        public virtual bool IsWriting { get { return IsWaitingForInput; } }

        protected TextAdapter TextAdapter
        {
            get
            {
                if (textAdapter == null)
                {
                    SetupSource();
                }
                return textAdapter;
            }
        }

        /// <summary>Points the writer at targetTextObject (or its own object when none is set).</summary>
        public virtual void SetupSource()
        {
            textAdapter = new TextAdapter();
            textAdapter.InitFromGameObject(targetTextObject != null ? targetTextObject : gameObject);
        }

        public virtual void Write(string content, bool clear, bool waitForInput, bool stopAudio, bool waitForVO, AudioClip audioClip, Action onComplete)
        {
            TextAdapter.Text = clear ? content : TextAdapter.Text + content;
            this.onComplete = null;
            IsWaitingForInput = waitForInput;
            if (waitForInput)
            {
                this.onComplete = onComplete;
            }
            else if (onComplete != null)
            {
                onComplete();
            }
        }

        /// <summary>The player clicked or pressed to continue: ends the wait and calls the Write callback.</summary>
        public virtual void OnNextLineEvent()
        {
            if (!IsWaitingForInput)
            {
                return;
            }
            IsWaitingForInput = false;
            var callback = onComplete;
            onComplete = null;
            if (callback != null)
            {
                callback();
            }
        }

        public virtual void Stop()
        {
            IsWaitingForInput = false;
            onComplete = null;
        }
    }

    public class SayDialog : MonoBehaviour
    {
        public static SayDialog ActiveSayDialog { get; set; }

        public GameObject storyTextGO;
        public Writer writer;

        [SerializeField] protected bool fadeWhenDone = true;
        [SerializeField] protected float fadeDuration = 0.25f;

        protected float idleTime;

        public static SayDialog GetSayDialog()
        {
            if (ActiveSayDialog == null)
            {
                ActiveSayDialog = FindObjectOfType<SayDialog>();
            }
            return ActiveSayDialog;
        }

        public virtual bool FadeWhenDone { get { return fadeWhenDone; } set { fadeWhenDone = value; } }

        public virtual Writer GetWriter()
        {
            if (writer == null)
            {
                writer = GetComponent<Writer>();
                if (writer == null)
                {
                    writer = gameObject.AddComponent<Writer>();
                }
            }
            return writer;
        }

        /// <summary>Makes sure of the writer (which writes to its targetTextObject).</summary>
        public virtual void SetupTextObj()
        {
            GetWriter();
        }

        public virtual void SetActive(bool state)
        {
            idleTime = 0f;
            gameObject.SetActive(state);
        }

        public virtual void Say(string text, bool clearPrevious, bool waitForInput, bool fadeWhenDone, bool stopVoiceover, bool waitForVO, AudioClip voiceOverClip, Action onComplete)
        {
            this.fadeWhenDone = fadeWhenDone;
            idleTime = 0f;
            GetWriter().Write(text, clearPrevious, waitForInput, stopVoiceover, waitForVO, voiceOverClip, onComplete);
        }

        public virtual void Stop()
        {
            fadeWhenDone = true;
            GetWriter().Stop();
        }

        protected virtual void LateUpdate()
        {
            // 0.1 s of cool-down after writing, then the fade; the dialog object is deactivated once invisible.
            if (GetWriter().IsWriting || !fadeWhenDone)
            {
                idleTime = 0f;
                return;
            }
            idleTime += Time.deltaTime;
            if (idleTime >= 0.1f + fadeDuration)
            {
                gameObject.SetActive(false);
            }
        }
    }

    public class Character : MonoBehaviour
    {
        [SerializeField] protected string nameText = "";

        public virtual string NameText { get { return nameText; } set { nameText = value; } }
    }

    /// <summary>A text tag replaced in Say text while the component is enabled.</summary>
    public class CustomTag : MonoBehaviour
    {
        public static List<CustomTag> activeCustomTags = new List<CustomTag>();

        [SerializeField] protected string tagStartSymbol = "";
        [SerializeField] protected string tagEndSymbol = "";
        [SerializeField] protected string replaceTagStartWith = "";
        [SerializeField] protected string replaceTagEndWith = "";

        public virtual string TagStartSymbol { get { return tagStartSymbol; } set { tagStartSymbol = value; } }
        public virtual string TagEndSymbol { get { return tagEndSymbol; } set { tagEndSymbol = value; } }
        public virtual string ReplaceTagStartWith { get { return replaceTagStartWith; } set { replaceTagStartWith = value; } }
        public virtual string ReplaceTagEndWith { get { return replaceTagEndWith; } set { replaceTagEndWith = value; } }

        protected virtual void OnEnable()
        {
            if (!activeCustomTags.Contains(this))
            {
                activeCustomTags.Add(this);
            }
        }

        protected virtual void OnDisable()
        {
            activeCustomTags.Remove(this);
        }
    }
}
