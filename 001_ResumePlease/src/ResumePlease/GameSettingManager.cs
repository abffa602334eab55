/*
 * Holds display and date-format settings and persists them in PlayerPrefs under Resolution,
 * Fullscreen and DateTimeFormat. Setup must run DetectSteamDeck before SetupResolution, because
 * both SetupResolution and SetResolution read IsSteamDeck to force 1280x720 fullscreen. Changes
 * are announced through the ResolutionChanged event and through Event_DataFormatChanged, which
 * goes out via GameManager.
 */
using System;
using System.Collections.Generic;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using GardeRen.Core.Singletons;

namespace ResumePlease
{
    /// <summary>
    /// format is a .NET custom DateTime pattern passed to DateTime.ToString; label is the text
    /// shown to the player. For example, dd-MM-yyyy puts the day first.
    /// </summary>
    public struct GameDateTimeFormat
    {
        public int id;
        public string format;
        public string label;

        public string ShowLabel()
        {
            return label;
        }

        public string FormatDate(DateTime dateTime)
        {
            return dateTime.ToString(format);
        }
    }

    public struct GameResolution
    {
        public int width;
        public int height;

        public string ShowLabel()
        {
            // This label is also the stored PlayerPrefs value and the key used to look a
            // resolution up in the list, for example "1920x1080".
            return $"{width}x{height}";
        }

        public GameResolution(int width, int height)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Event_DataFormatChanged
    {
    }

    public class GameSettingManager : SingletonEntity<GameSettingManager>
    {
        private static readonly GameResolution SteamDeckResolution = new GameResolution(1280, 720);

        /// <summary>
        /// The ids must stay unique, because SetupDateTimeFormat looks up the stored id in this
        /// list.
        /// </summary>
        public readonly List<GameDateTimeFormat> dateFormats = new()
        {
            new GameDateTimeFormat()
            {
                id = 0,
                format = "yyyy-MM-dd",
                label = "YY-MM-DD",
            },
            new GameDateTimeFormat()
            {
                id = 1,
                format = "dd-MM-yyyy",
                label = "DD-MM-YY",
            },
            new GameDateTimeFormat()
            {
                id = 2,
                format = "MM-dd-yyyy",
                label = "MM-DD-YY",
            }
        };

        public readonly List<GameResolution> resolutions = new()
        {
            new GameResolution(3840, 2160),
            new GameResolution(2560, 1440),
            new GameResolution(1920, 1080),
            new GameResolution(1600, 900),
            new GameResolution(1280, 720),
            new GameResolution(960, 540),
            new GameResolution(800, 450),
        };

        public GameResolution currentResolution;
        public bool currentFullscreen;
        public GameDateTimeFormat currentDateFormat;

        public event Action<GameResolution, bool> ResolutionChanged;

        public bool IsSteamDeck { get; private set; }

        public void Setup()
        {
            IsSteamDeck = DetectSteamDeck();
            SetupResolution();
            SetupDateTimeFormat();
        }

        /// <summary>
        /// An unknown stored id falls back to the first format, as a missing one does.
        /// </summary>
        private void SetupDateTimeFormat()
        {
            int id = PlayerPrefs.GetInt("DateTimeFormat", 0);
            currentDateFormat = dateFormats.Find(item => item.id == id);
            // List.Find returns a default struct when nothing matches, and its format is null;
            // that is how an unknown id is detected.
            if (currentDateFormat.format == null)
            {
                currentDateFormat = dateFormats[0];
            }
        }

        private void SetupResolution()
        {
            // With vSyncCount 1, frames are paced to the display refresh, and the target of -1
            // sets no separate cap.
            Application.targetFrameRate = -1;
            QualitySettings.vSyncCount = 1;
            if (IsSteamDeck)
            {
                SetResolution(SteamDeckResolution, true);
                return;
            }
            string resolutionString = PlayerPrefs.GetString("Resolution", "1920x1080");
            bool fullscreen = PlayerPrefs.GetInt("Fullscreen", 1) == 1;
            var res = resolutions.Find(item => item.ShowLabel() == resolutionString);
            // A stored label not in the list, such as "1366x768", makes Find return the all-zero
            // default, which is replaced with 1920x1080.
            if (res.Equals(default(GameResolution)))
            {
                res = new GameResolution(1920, 1080);
            }

            SetResolution(res, fullscreen);
        }

        /// <summary>
        /// When IsSteamDeck is true, any request is overridden. The values are always saved to
        /// PlayerPrefs and ResolutionChanged is raised, even when nothing changed.
        /// </summary>
        public void SetResolution(GameResolution resolution, bool fullscreen)
        {
            if (IsSteamDeck)
            {
                resolution = SteamDeckResolution;
                fullscreen = true;
            }

            currentResolution = resolution;
            currentFullscreen = fullscreen;
            Screen.SetResolution(resolution.width, resolution.height, fullscreen);
            PlayerPrefs.SetInt("Fullscreen", fullscreen ? 1 : 0);
            PlayerPrefs.SetString("Resolution", resolution.ShowLabel());
            ResolutionChanged?.Invoke(resolution, fullscreen);
        }

        public void SetDateTimeFormat(GameDateTimeFormat dateTimeFormat)
        {
            currentDateFormat = dateTimeFormat;
            PlayerPrefs.SetInt("DateTimeFormat", dateTimeFormat.id);
            // Listeners can reformat shown dates, since the setting is read from currentDateFormat
            // when they next bind.
            GameManager.Instance.Publish(new Event_DataFormatChanged());
        }

        /// <summary>
        /// Struct equality compares width and height by value. Returns -1 for a resolution that is
        /// not in the list, such as the forced one when it is missing from the list.
        /// </summary>
        public int GetResolutionIndex(GameResolution resolution)
        {
            return resolutions.FindIndex(item => item.Equals(resolution));
        }

        public int GetDateTimeFormatIndex(GameDateTimeFormat dateTimeFormat)
        {
            return dateFormats.FindIndex(item => item.Equals(dateTimeFormat));
        }

        private bool DetectSteamDeck()
        {
            // Short-circuits, so SteamUtils is only called once SteamManager has initialized.
            return SteamManager.Initialized && SteamUtils.IsSteamRunningOnSteamDeck();
        }
    }
}
