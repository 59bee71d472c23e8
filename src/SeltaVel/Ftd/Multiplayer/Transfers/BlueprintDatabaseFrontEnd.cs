/*
 * Draws the multiplayer blueprint transfer list with Unity's immediate-mode GUILayout. A lazily
 * created single instance reads the incoming and outgoing request lists of
 * BlueprintTransfer.Instance. Depending on whether this machine is a client or the server, it
 * draws two headed sections inside one scroll view, with one row per design. Width is stored on
 * each call to Gui_ShowFullDatabase and every column is sized as a fraction of it, so it must be
 * set before the row methods run.
 */
using SeltaVel.Core;
using SeltaVel.Core.Help;
using static SeltaVel.FromTheDepths.Game.LazyLoader;
using SeltaVel.FromTheDepths.Multiplayer;
using SeltaVel.Ftd.Multiplayer.Transfers.Incoming;
using SeltaVel.Ftd.Multiplayer.Transfers.Outgoing;
using SeltaVel.Localisation;
using SeltaVel.Localisation.Runtime.FileManagers.Files;
using SeltaVel.ScriptableObjects;
using UnityEngine;

namespace SeltaVel.Ftd.Multiplayer.Transfers
{
    public class BlueprintDatabaseFrontEnd
    {
        public static ILocFile _locFile;
        private static BlueprintDatabaseFrontEnd _instance;
        /// <summary>
        /// Holds the scroll position between frames; BeginScrollView returns the updated value,
        /// which is stored back here.
        /// </summary>
        private Vector2 _scroll;

        private BlueprintDatabaseFrontEnd()
        {
            _s = BlueprintDatabase.Get();
        }

        /// <summary>
        /// Created on first access; the constructor fetches the blueprint database asset whose
        /// styles every draw call uses.
        /// </summary>
        public static BlueprintDatabaseFrontEnd Instance => _instance ?? (_instance = new BlueprintDatabaseFrontEnd());

        static BlueprintDatabaseFrontEnd()
        {
            _instance = null;
            _locFile = Loc.GetFile("Multiplayer_BlueprintDatabaseFrontEnd");
        }

        private SO_BlueprintDatabase _s = null;

        public float Width = 600;

        public void Gui_ShowFullDatabase(float width)
        {
            Width = width;
            // A machine that is neither a client nor the server draws nothing.
            if (Net.IsClient) Gui_ClientView();
            else if (Net.IsServer) Gui_ServerView();
        }

        public void Gui_ClientView()
        {
            // The scroll view is always at least a fifth of the screen height tall.
            _scroll = GUILayout.BeginScrollView(_scroll, _s.STYLE_ScrollView, GUILayout.MinHeight(Screen.height * 0.2f));

            GUILayout.Label(_locFile.Get("Label_DesignDatabase", "Design Database"), _s.STYLE_Heading);

            // A client lists the designs it has received first, then its own uploads.
            foreach (var c in BlueprintTransfer.Instance.Incoming.Requests)
            {
                // Incoming requests are skipped until a blueprint is attached to them.
                if (c.Blueprint != null)
                {
                    // Passing -1 as the sending fraction marks the row as received, so it shows
                    // "Got" instead of a percentage.
                    Gui_ShowDatabaseDesign(
                        c.Blueprint.blueprintName,
                        c.Usage,
                        c.OriginatingPlayer,
                        c.Blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones),
                        c.Blueprint.CalculateTotalBlockCount(),
                        -1f);
                }
            }

            GUILayout.Label(_locFile.Get("Label_Uploads", "Your Uploads"), _s.STYLE_Heading);

            foreach (var c in BlueprintTransfer.Instance.Outgoing.Requests)
            {
                // Outgoing rows show the average fraction delivered across all expected
                // recipients, and every outgoing request is assumed to hold a blueprint.
                Gui_ShowDatabaseDesign(c.Blueprint.blueprintName, c.Usage, c.OriginatingPlayer,
                    c.Blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones), c.Blueprint.CalculateTotalBlockCount(),
                    c.Receipts.TransferredFractionToAllConnections());
            }

            GUILayout.EndScrollView();
        }

        public void Gui_ServerView()
        {
            _scroll = GUILayout.BeginScrollView(_scroll, _s.STYLE_ScrollView, GUILayout.MinHeight(Screen.height * 0.2f));

            GUILayout.Label(_locFile.Get("Label_DesignDatabase", "Design Database"), _s.STYLE_Heading);

            // The server shows its own outgoing designs first, then uploads arriving from clients,
            // which is the reverse of the client order.
            foreach (var c in BlueprintTransfer.Instance.Outgoing.Requests)
            {
                Gui_ShowDatabaseDesign(c.Blueprint.blueprintName, c.Usage, c.OriginatingPlayer,
                    c.Blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones), c.Blueprint.CalculateTotalBlockCount(),
                    c.Receipts.TransferredFractionToAllConnections());
            }

            GUILayout.Label(_locFile.Get("Label_IncomingUploads", "Incoming Uploads"), _s.STYLE_Heading);

            foreach (var c in BlueprintTransfer.Instance.Incoming.Requests)
            {
                if (c.Blueprint != null)
                {
                    Gui_ShowDatabaseDesign(
                        c.Blueprint.blueprintName,
                        c.Usage,
                        c.OriginatingPlayer,
                        c.Blueprint.CalculateResourceCost(ValueQueryType.SubsAndDrones), c.Blueprint.CalculateTotalBlockCount(),
                        -1f);
                }
            }

            GUILayout.EndScrollView();
        }

        private void Gui_ShowDatabaseDesign(string designName, TransferUsage usage, NetworkPlayer originatingPlayer,
            ResourcePacket Cost, int blockCount, float sendingFraction)
        {
            // This is null when the originating player is no longer in the player list. In that
            // case a one-team design gets no team column and the last column reads "Creator Left".
            var clientData = MultiplayerManager.Instance.Players.GetClientDataForNetworkPlayer(originatingPlayer);

            GUILayout.BeginHorizontal(_s.STYLE_TransferOuterBox);
            // The columns take 20, 15, 5, 15, 15 and 15 percent of Width, 85 percent in total. For
            // example, a Width of 600 gives a 120-pixel name column.
            GUILayout.Label(designName, _s.STYLE_Attribute, GUILayout.Width(Width * 0.2f));
            if (usage == TransferUsage.OneTeam && clientData != null)
            {
                var factionSpecificationFaction = clientData.TeamInfo.FactionId.FactionSpec();
                // The background tint applies only to the faction label and is reset to white
                // right after it, so the widgets drawn later are not tinted.
                GUI.backgroundColor = factionSpecificationFaction.ContrastingColor;
                GUILayout.Label(
                    Strings.ColorThisString(factionSpecificationFaction.AbreviatedName, factionSpecificationFaction.Color),
                    _s.STYLE_Attribute, GUILayout.Width(Width * 0.15f));
                GUI.backgroundColor = Color.white;
                // The faction emblem is drawn over the first 40 pixels of the label's rectangle,
                // scaled to fit.
                var lastRect = GUILayoutUtility.GetLastRect();
                lastRect.width = 40;
                GUI.DrawTexture(lastRect, factionSpecificationFaction.Art.OverridenEmblemSmall, ScaleMode.ScaleToFit);
            }
            else if (usage == TransferUsage.Everyone)
            {
                GUILayout.Label(_locFile.Get("Label_AllTeams", "For All Teams"), _s.STYLE_Attribute, GUILayout.Width(Width * 0.15f));
            }
            else if (usage == TransferUsage.ExternalSave)
            {
                GUILayout.Label(_locFile.Get("Label_SavedState", "Saved State"), _s.STYLE_Attribute, GUILayout.Width(Width * 0.15f));
            }

            // This is an exact comparison with the -1 sentinel; any other value is treated as a
            // fraction delivered.
            if (sendingFraction != -1f)
            {
                // Below 1 the fraction is shown as a rounded percentage, so 0.456 becomes
                // Mathf.Round(45.6) = 46 and reads "46%". A value of 1 or more reads "Sent".
                if (sendingFraction < 1f)
                    GUILayout.Label((Mathf.Round(sendingFraction * 100f) + "%"), _s.STYLE_Attribute,
                        GUILayout.Width(Width * 0.05f));
                else
                    GUILayout.Label(_locFile.Get("Label_Sent", "Sent"), _s.STYLE_Attribute,
                        GUILayout.Width(Width * 0.05f));
            }
            else
            {
                GUILayout.Label(_locFile.Get("Label_Got", "Got"), _s.STYLE_Attribute, GUILayout.Width(Width * 0.05f));
            }

            GUILayout.Label(
                _locFile.Format("Label_Rp", "{0} RP", Cost.ConvertToResourcePointCost()), _s.STYLE_Attribute,
                GUILayout.Width(Width * 0.15f));
            GUILayout.Label(_locFile.Format("Label_Blocks", "{0} Blocks", blockCount), _s.STYLE_Attribute, GUILayout.Width(Width * 0.15f));
            if (clientData != null)
                GUILayout.Label(
                    clientData.DisplayName, _s.STYLE_Attribute,
                    GUILayout.Width(Width * 0.15f));
            else
                GUILayout.Label(_locFile.Get("Label_CreatorLeft", "Creator Left"), _s.STYLE_Attribute,
                    GUILayout.Width(Width * 0.15f));
            GUILayout.EndHorizontal();
        }
    }
}
