/*
 * Displays and drives the active tutorial. Each late update it assesses the steps of Framework in
 * order, up to the first incomplete one, moves a world marker, switches the GIF reader and plays
 * voice-overs for that step, then calls the framework's RunUpdate. During GUI passes it draws a
 * scroll panel on the right 30% of the screen listing finished steps and the current one.
 * _lastCompletedBit, advanced by both passes, bounds how far ahead the steps are assessed and
 * feeds CompletionFraction. The static i points at the live viewer from Awake until OnDestroy, and
 * a scene change logs progress and destroys the viewer.
 */
using System;
using System.Collections.Generic;
using SeltaVel.Core.CSharp;
using SeltaVel.Core.Gifs.Reader;
using SeltaVel.Core.Help;
using SeltaVel.Core.LearningFrameworks;
using SeltaVel.Core.Timing;
using SeltaVel.Core.Widgets;
using SeltaVel.Ftd.Avatar;
using SeltaVel.FromTheDepths.Game;
using SeltaVel.ScriptableObjects;
using SeltaVel.Ui.Consoles.Styles;
using SeltaVel.Ui.Displayer;
using UnityEngine;
using SeltaVel.Ui.Displayer.Types;

namespace SeltaVel.Ftd.LearningMaterial.Tutorials
{
    public class TutorialViewer : PermanentGui
    {
        /// <summary>
        /// Registers the viewer as the static instance, loads the tutorial style and hooks
        /// scene-change and after-late-update events. Any existing first child is parked at y =
        /// -1000, and a new marker is instantiated under this transform and used from then on.
        /// </summary>
        public void Awake()
        {
            TutorialViewer.i = this;
            this._style = LazyLoader.Tutorial.Get();
            if (base.transform.childCount > 0)
            {
                this._marker = base.transform.GetChild(0);
                this._marker.position = new Vector3(0f, -1000f, 0f);
            }
            this._marker = R_Gameplay.TutorialMarker.InstantiateACopy(base.transform, Vector3.zero, Quaternion.identity).transform;
            GameEvents.SceneChange.RegWithEvent(new Action(this.OnSceneChange), false);
            this._voiceOverSource = base.gameObject.EnsureComponent<AudioSource>();
            GameEvents.AfterLateUpdate.RegWithEvent(new Action(this.RunLateUpdate), false);
        }

        /// <summary>
        /// Reports the completion fraction to analytics before destroying the viewer; Framework
        /// must be set by then.
        /// </summary>
        private void OnSceneChange()
        {
            this.Framework.LogProgressOnFinished(this.CompletionFraction);
            UnityEngine.Object.Destroy(base.gameObject);
        }

        /// <summary>
        /// Unhooks both events and releases the GIF reader so its resources are freed.
        /// </summary>
        public void OnDestroy()
        {
            TutorialViewer.i = null;
            GameEvents.SceneChange.UnregWithEvent(new Action(this.OnSceneChange));
            GameEvents.AfterLateUpdate.UnregWithEvent(new Action(this.RunLateUpdate));
            if (this._reader != null)
            {
                this._reader.FinishedWith();
                this._reader = null;
            }
        }

        /// <summary>
        /// Steps are assessed only while a client interface exists, but the framework's RunUpdate
        /// runs every late update regardless.
        /// </summary>
        public void RunLateUpdate()
        {
            if (ClientInterface.GetInterface() != null)
            {
                this.RunInBackground();
            }
            this.Framework.RunUpdate();
        }

        /// <summary>
        /// Fraction of steps passed. With 5 snippets and _lastCompletedBit = 2 it is 2 / 4 = 0.5,
        /// then passed through R1. Max(1, ...) keeps the divisor at least 1 for one or zero
        /// snippets.
        /// </summary>
        public float CompletionFraction
        {
            get
            {
                return (this._lastCompletedBit / Mathf.Max(1f, (float)(this.Framework.Snippets.Count - 1))).R1();
            }
        }

        /// <summary>
        /// True once the last snippet index has been passed; with 5 snippets, _lastCompletedBit
        /// must reach 4. A null Framework returns false.
        /// </summary>
        public bool IsCompleted()
        {
            if (this.Framework == null)
            {
                return false;
            }
            if (this._lastCompletedBit >= this.Framework.Snippets.Count - 1)
            {
                this.Framework.LogFinished();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The panel is drawn when no other GUI is open, or when one of the types in
        /// ComensurateUiTypes is showing.
        /// </summary>
        public override void OnGuiFlowDown()
        {
            if (ClientInterface.GetInterface() == null)
            {
                return;
            }
            bool shouldDisplay = false;
            if (!GuiDisplayer.GetSingleton().IsAnyGUIShowing())
            {
                shouldDisplay = true;
            }
            else
            {
                foreach (Type type in this.ComensurateUiTypes)
                {
                    if (GuiDisplayer.GetSingleton().IsTypeShowing(type))
                    {
                        shouldDisplay = true;
                        break;
                    }
                }
            }
            if (shouldDisplay)
            {
                this.DisplayTutorialScreenScrollView();
            }
        }

        /// <summary>
        /// The loop limit is re-read on each pass, so moving past a completed step widens it.
        /// Starting at -1 only snippet 0 is examined; once 0 is passed, _lastCompletedBit becomes
        /// 0, the limit becomes 2 and snippet 1 is examined in the same frame.
        /// </summary>
        public void RunInBackground()
        {
            int count = this.Framework.Snippets.Count;
            for (int i = 0; i < Mathf.Min(this._lastCompletedBit + 2, count); i++)
            {
                ITutorialSnippet itutorialSnippet = this.Framework.Snippets[i];
                // Only the first incomplete snippet is handled per frame: it is assessed, then
                // marker, GIF and voice-over follow it, and the loop stops.
                if (!itutorialSnippet.IsCompleted)
                {
                    if (itutorialSnippet.AssessCompletion())
                    {
                        this.Framework.LogCompleted(i);
                        this._timeOfLastCompletion.Now();
                    }
                    // Places the marker from the snippet's construct-local position, converted
                    // through ConstructOfInterest or the override construct; without a marker
                    // position it is moved far out of view.
                    if (this._marker && itutorialSnippet.MarkerPosition != null)
                    {
                        if (this.Framework.AllConstructOfInterestOverride == null)
                        {
                            this._marker.position = this.Framework.ConstructOfInterest.AllBasicsRestricted.LocalToGlobal(itutorialSnippet.MarkerPosition.Value);
                        }
                        else
                        {
                            this._marker.localPosition = this.Framework.AllConstructOfInterestOverride.AllBasicsRestricted.LocalToGlobal(itutorialSnippet.MarkerPosition.Value);
                        }
                    }
                    else
                    {
                        this._marker.position = new Vector3(0f, -10000f, 100f);
                    }
                    // An empty GifIdentifier releases any current reader. A different identifier
                    // releases the old reader before creating a new one, and the same identifier
                    // keeps the reader.
                    if (itutorialSnippet.GifIdentifier != "")
                    {
                        if (this._reader == null || !this._reader.IsTheSame(itutorialSnippet.GifIdentifier))
                        {
                            if (this._reader != null)
                            {
                                this._reader.FinishedWith();
                            }
                            this._reader = new GifReaderResources(itutorialSnippet.GifIdentifier);
                        }
                    }
                    else if (this._reader != null)
                    {
                        this._reader.FinishedWith();
                        this._reader = null;
                    }
                    // Voice-over starts only when nothing is already playing, so a step's clip
                    // does not cut off the previous one.
                    if (itutorialSnippet.VoiceOver != null && !this._voiceOverSource.isPlaying)
                    {
                        itutorialSnippet.VoiceOver.Play(this._voiceOverSource);
                        return;
                    }
                    break;
                }
                else
                {
                    this._lastCompletedBit = Mathf.Max(this._lastCompletedBit, i);
                }
            }
        }

        /// <summary>
        /// Within 0.25 s of a step completing, the scroll offset is set very high, which GUILayout
        /// clamps to the bottom so the new step comes into view. The area starts at 70% of the
        /// screen width and is 30% of the width minus the border; with 1920 pixels and a 4-pixel
        /// border that is x = 1344 and a width of 572.
        /// </summary>
        public void DisplayTutorialScreenScrollView()
        {
            if ((double)this._timeOfLastCompletion.Since < 0.25)
            {
                this._scroll.y = 1000000f;
            }
            int borderPixels = ConsoleStyles.Instance.BorderPixels;
            GUI.depth = UiDepths.UiOverlay;
            GUILayout.BeginArea(new Rect((float)Screen.width * 0.7f, (float)borderPixels, (float)Screen.width * 0.3f - (float)borderPixels, (float)Screen.height * this.HeightFractionOfScreen));
            this._scroll = GUILayout.BeginScrollView(this._scroll, Array.Empty<GUILayoutOption>());
            GUILayout.BeginVertical(this._style.panelStyle, Array.Empty<GUILayoutOption>());
            int count = this.Framework.Snippets.Count;
            for (int i = 0; i < count; i++)
            {
                ITutorialSnippet itutorialSnippet = this.Framework.Snippets[i];
                // Finished steps are listed in order and the first unfinished one is drawn, then
                // the listing stops. Info steps keep their text, and finished steps without
                // CompletedText are left out.
                if (!itutorialSnippet.IsCompleted)
                {
                    if (itutorialSnippet.IsJustInfo)
                    {
                        this.DisplayBit(itutorialSnippet.Text, this._style.infoFont);
                    }
                    else
                    {
                        this.DisplayBit(itutorialSnippet.Text, this._style.incompleteTexture, this._style.incompleteFont);
                    }
                    break;
                }
                if (itutorialSnippet.IsJustInfo)
                {
                    this.DisplayBit(itutorialSnippet.Text, this._style.infoFont);
                }
                else if (!string.IsNullOrEmpty(itutorialSnippet.CompletedText))
                {
                    this.DisplayBit(itutorialSnippet.CompletedText, this._style.completeTexture, this._style.completeFont);
                }
                // Drawing also advances _lastCompletedBit, so progress can move forward even
                // between RunInBackground passes.
                this._lastCompletedBit = Mathf.Max(this._lastCompletedBit, i);
            }
            if (this._reader != null)
            {
                // Draws the next GIF frame, advanced by this frame's delta time, centred at a
                // fixed 427 by 240 pixels.
                GUIContent content = new GUIContent("", this._reader.NextImage(Time.deltaTime), "");
                int gifWidth = 427;
                int gifHeight = 240;
                GUILayout.BeginHorizontal(Array.Empty<GUILayoutOption>());
                GUILayout.FlexibleSpace();
                GUILayout.Label(content, this._style.STYLE_Gif, new GUILayoutOption[]
                {
                    GUILayout.Width((float)gifWidth),
                    GUILayout.Height((float)gifHeight)
                });
                GUILayout.EndHorizontal();
            }
            // Each Begin call above must be matched by these End calls, in reverse order, or
            // Unity's GUI layout fails for the frame.
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.EndScrollView();
            GUILayout.EndArea();
        }

        private void DisplayBit(string text, GUIStyle textStyle)
        {
            GUILayout.Label(text, textStyle, Array.Empty<GUILayoutOption>());
        }

        /// <summary>
        /// Draws a status icon, complete or incomplete, at the style's texture size, beside the
        /// text on one row.
        /// </summary>
        private void DisplayBit(string text, Texture2D texture, GUIStyle textStyle)
        {
            GUILayout.BeginHorizontal(Array.Empty<GUILayoutOption>());
            GUILayout.Box(texture, this._style.textureStyle, new GUILayoutOption[]
            {
                GUILayout.Width((float)this._style.textureSize),
                GUILayout.Height((float)this._style.textureSize)
            });
            GUILayout.Label(text, textStyle, Array.Empty<GUILayoutOption>());
            GUILayout.EndHorizontal();
        }

        /// <summary>
        /// Tutorial being shown; it must be assigned before the first late update, which reads it
        /// without a null check.
        /// </summary>
        public TutorialFramework Framework;

        private Transform _marker;

        /// <summary>
        /// Index of the furthest snippet seen as completed; -1 means none yet. It only ever
        /// increases.
        /// </summary>
        private int _lastCompletedBit = -1;

        private SO_TutorialObject _style;
        private IGifReader _reader;
        /// <summary>
        /// Instance set in Awake and cleared in OnDestroy.
        /// </summary>
        public static TutorialViewer i;

        private Vector2 _scroll;
        
        private AudioSource _voiceOverSource;

        /// <summary>
        /// GUI types that may be open while the panel still shows.
        /// </summary>
        public HashSet<Type> ComensurateUiTypes = new HashSet<Type>();

        /// <summary>
        /// Panel height as a fraction of screen height.
        /// </summary>
        public float HeightFractionOfScreen = 0.4f;

        /// <summary>
        /// Restarted on each step completion; the drawing pass reads it to scroll to the newest
        /// step.
        /// </summary>
        private RealTime _timeOfLastCompletion = new RealTime();
    }
}
