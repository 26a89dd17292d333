/*
 * Draws a purchase confirmation dialog with immediate-mode GUI. The constructor works out fixed
 * pixel rectangles and font sizes from one dialog rectangle. OnGUI then lays out the item name,
 * price, description, a text logo and two buttons inside that rectangle. A button click only
 * invokes onYes or onNo and nothing here hides the dialog, so a callback or the owner must clear
 * m_bVisible. Unity sends OnGUI only to MonoBehaviour components, so an owner has to forward its
 * own OnGUI calls to this plain class.
 */
using System;
using UnityEngine;



namespace IAP
{
    /// <summary>
    /// 「購入してよろしいですか？」のダイアログ.
    /// </summary>
    public class GUIPurchaseWindow : IDisposable
    {
        /// <summary>
        /// 表示するアイテム名.
        /// </summary>
        public string m_ItemName = "SXコイン";

        /// <summary>
        /// アイテムの説明文.
        /// </summary>
        public string m_Description = "これはテスト用の注文です。課金は発生しません。";

        /// <summary>
        /// 価格(文字列)
        /// </summary>
        public string m_Price;

        /// <summary>
        /// ダイアログ全体の矩形.
        /// </summary>
        private Rect m_RectArea = new Rect();

        /// <summary>
        /// GooglePlayロゴの矩形.
        /// </summary>
        private Rect m_RectLogo = new Rect();

        /// <summary>
        /// 「購入」ボタンの矩形.
        /// </summary>
        private Rect m_RectButtonYes = new Rect();

        /// <summary>
        /// 「キャンセル」ボタンの矩形.
        /// </summary>
        private Rect m_RectButtonNo = new Rect();

        /// <summary>
        /// ダイアログ全体のスタイル.
        /// </summary>
        private GUIStyle m_StyleArea;

        /// <summary>
        /// アイテム名のスタイル.
        /// </summary>
        private GUIStyle m_StyleItemName;

        /// <summary>
        /// 価格のスタイル.
        /// </summary>
        private GUIStyle m_StylePrice;

        /// <summary>
        /// アイテム説明文のスタイル.
        /// </summary>
        private GUIStyle m_StyleDescription;

        /// <summary>
        /// Googleロゴのようなものが入っている下地のスタイル.
        /// </summary>
        private GUIStyle m_StyleLogo;

        /// <summary>
        /// ダイアログのボタンスタイル.
        /// </summary>
        private GUIStyle m_StyleButton;

        /// <summary>
        /// ダイアログ表示flg
        /// </summary>
        public bool m_bVisible = false;


        /// <summary>
        /// Callbacks run on the event where a button click registers; either may be null, and then
        /// the click does nothing.
        /// </summary>
        public System.Action onYes = null;
        public System.Action onNo = null;

        public GUIPurchaseWindow()
        { 
            // All rectangles are in pixels for this fixed dialog placement; the child rectangles
            // are relative to the dialog's top-left corner because they are used inside
            // GUILayout.BeginArea(m_RectArea).
            this.m_RectArea.x = 183.6f;
            this.m_RectArea.y = 480f;
            this.m_RectArea.width = 712.80005f;
            this.m_RectArea.height = 960f;

            int padding = 32;

            // サイズ調整用の値を算出する.
            int textSizeOfLogo = (int)(this.m_RectArea.height / 8);
            // Font sizes follow the dialog height, and the int cast drops any fraction: 960/8
            // gives 120 for the logo, 960/10 gives 96 for name and price, and 960/15 gives 64 for
            // description and buttons.
            int textSizeOfItemName = (int)(this.m_RectArea.height / 10);
            int textSizeOfDescription = (int)(this.m_RectArea.height / 15);

            // Googleロゴの矩形を決定する.
            this.m_RectLogo.width = this.m_RectArea.width * 0.5f;
            this.m_RectLogo.height = 150;
            this.m_RectLogo.x = padding;
            // Anchored to the bottom edge: y = 960 - 150 = 810, so the logo strip covers the last
            // 150 pixels of the dialog.
            this.m_RectLogo.y = this.m_RectArea.height - this.m_RectLogo.height;

            // Cancelボタンの矩形を決定する.
            this.m_RectButtonNo.width = 240f;
            this.m_RectButtonNo.height = 80f;
            // Right-aligned inside the padding: x = 712.8 - 32 - 240 = 440.8 and y = 960 - 32 - 80
            // = 848.
            this.m_RectButtonNo.x = this.m_RectArea.width - padding - this.m_RectButtonNo.width;
            this.m_RectButtonNo.y = this.m_RectArea.height - padding - this.m_RectButtonNo.height;

            // Yesボタンの矩形を決定する.
            this.m_RectButtonYes.width = this.m_RectButtonNo.width;
            this.m_RectButtonYes.height = this.m_RectButtonNo.height;
            // Sits 16 pixels left of Cancel on the same row: x = 440.8 - 16 - 240 = 184.8.
            this.m_RectButtonYes.x = this.m_RectButtonNo.x - 16 - this.m_RectButtonYes.width;
            this.m_RectButtonYes.y = this.m_RectButtonNo.y;

            // Each style starts as a copy of the named style of the active GUI skin and then
            // overrides borders, padding, margins or font settings.
            this.m_StyleArea = new GUIStyle("box");
            this.m_StyleArea.border = new RectOffset(6, 6, 6, 4);
            this.m_StyleArea.padding = new RectOffset(padding, padding, padding, padding);

            this.m_StyleItemName = new GUIStyle("label");
            this.m_StyleItemName.fontSize = textSizeOfItemName;

            this.m_StylePrice = new GUIStyle("label");
            this.m_StylePrice.normal.textColor = new Color(112 / 255f, 180 / 255f, 112 / 255f);
            // The 68-pixel right margin keeps the right-aligned price clear of the dialog's right
            // edge; the text colour is a muted green (112, 180, 112).
            this.m_StylePrice.margin = new RectOffset(4, 68, 4, 4);
            this.m_StylePrice.fontSize = textSizeOfItemName;
            this.m_StylePrice.alignment = TextAnchor.UpperRight;


            this.m_StyleDescription = new GUIStyle("label");
            this.m_StyleDescription.margin = new RectOffset(4, 4, 16, 16);
            this.m_StyleDescription.fontSize = textSizeOfDescription;

            this.m_StyleLogo = new GUIStyle("label");
            this.m_StyleLogo.normal.textColor = Color.gray;
            this.m_StyleLogo.fontSize = textSizeOfLogo;
            this.m_StyleLogo.fontStyle = FontStyle.Bold;

            this.m_StyleButton = new GUIStyle("button");
            this.m_StyleButton.fontSize = textSizeOfDescription;
        }

		/// <summary>
		/// Only drops the style references; the rectangles are value types, and the onYes and onNo
		/// callbacks stay assigned.
		/// </summary>
		public void Dispose()
		{
            this.m_StyleArea = null;
            this.m_StyleItemName = null;
            this.m_StylePrice = null;
            this.m_StyleDescription = null;
            this.m_StyleLogo = null;
            this.m_StyleButton = null;
		}



        public void OnGUI()
        {
            // A hidden dialog makes no GUI calls at all, so no area is opened and the begin/end
            // pairs stay balanced.
            if (!m_bVisible)
            {
                return;
            }

            // Everything up to the matching EndArea is clipped to m_RectArea and drawn in a box
            // style with 32-pixel padding.
            GUILayout.BeginArea(this.m_RectArea, this.m_StyleArea);

            GUILayout.BeginHorizontal();
            GUILayout.Label(this.m_ItemName, this.m_StyleItemName);
			// The price text is shown as given, with a yen sign prefixed; a null m_Price shows the
			// sign alone, because string concatenation treats null as empty.
			GUILayout.Label("￥" + this.m_Price, this.m_StylePrice);

            GUILayout.EndHorizontal();


            GUILayout.Label(this.m_Description, this.m_StyleDescription);

            // This nested area is closed before the buttons, so the GUI.Button rectangles are
            // measured from the outer dialog and not from the logo strip.
            GUILayout.BeginArea(this.m_RectLogo);
            GUILayout.Label("Google Play", this.m_StyleLogo);
            GUILayout.EndArea();

            // GUI.Button returns true only on the event where a click completes, so each callback
            // runs once per click.
            if (GUI.Button(this.m_RectButtonYes, "購入", this.m_StyleButton))
            {
                if (onYes != null)
                {
                    onYes();
                }
            }

            if (GUI.Button(this.m_RectButtonNo, "キャンセル", this.m_StyleButton))
            {
                if (onNo != null)
                {
                    onNo();
                }
            }
            GUILayout.EndArea();
        }
    }
}
