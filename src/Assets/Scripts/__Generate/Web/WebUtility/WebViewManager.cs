/*
 * Manages one embedded web view: Init creates its object, OpenWebView shows it and loads a page,
 * CloseWebView hides it, and SetRect places it. Scripts injected into the page report back through
 * Unity.call, and the latest message is kept in call_back_. Init must run before any other call.
 */
using System.Security.Cryptography;
using UnityEngine;

public static class WebViewManager
{
	public static string url_ = null;
	public static Rect screen_rect_;
	public static Rect rect_;
	public static WebViewObject web_view_object_;
	public static string call_back_;

	public static bool visibility_;

	public static Vector2 position_ { get; private set; }
	public static Vector2 scale_ { get; private set; }


	public static void OpenWebView(string page) {
		string url = "https://web-game.example/" + page;

		visibility_ = true;
		call_back_ = null;
		// The callback keeps only the most recent message, such as 'clicked' or "OnLoad" from the
		// injected scripts, overwriting any earlier one.
		web_view_object_.Init (
			(string msg) => {
				call_back_ = msg;
			},
			false,
			string.Empty,
			null,
			null,
			false
		);

		web_view_object_.SetVisibility (visibility_);
		web_view_object_.EvaluateJS (
			"window.addEventListener('load', function() {" 
			+ "  window.addEventListener('click', function() {"
			+ "    Unity.call('clicked');"
			+ "  }, false);"
			+ "}, false);"
		);


		LoadURL (url);
	}

	public static void CloseWebView() {
		visibility_ = false;
		call_back_ = null;
		web_view_object_.SetVisibility (visibility_);
	}

	public static void Init() {
		call_back_ = null;
		web_view_object_ = new GameObject("WebViewObject").AddComponent<WebViewObject>();
	}

	public static void LoadURL( string url ) {
		web_view_object_.LoadURL (url);
		web_view_object_.EvaluateJS (
			"window.addEventListener('load', function() {"
			+ "if ('Unity' in this) {"
			+ "Unity.call(\"OnLoad\");}}, false);");
	}

	public static Rect GetScreenRect() {
		float	VIEW_ASPECT_X = 108.0f;
		float	VIEW_ASPECT_Y = 192.0f;

		float	view_aspect = VIEW_ASPECT_X / VIEW_ASPECT_Y;
		float	screen_aspect = ( float )Screen.width / Screen.height;

		float ofs_x = 0.0f;
		float ofs_y = 0.0f;
		float scale_x = 1.0f;
		float scale_y = 1.0f;

		// Fits a 108:192 area centred inside the screen. A 1440x1920 screen is wider, giving x 180
		// and width 1080; a 1080x2400 screen is taller, giving y 240 and height 1920.
		if ( view_aspect < screen_aspect ) {
			scale_x = view_aspect / screen_aspect;
			ofs_x = ( 1.0f - scale_x ) / 2.0f;
		} else {
			scale_y = screen_aspect / view_aspect;
			ofs_y = ( 1.0f - scale_y ) / 2.0f;
		}

		return new Rect (Screen.width * ofs_x, Screen.height * ofs_y, Screen.width * scale_x, Screen.height * scale_y);
	}

	public static void SetRect(Vector2 pos, Vector2 size) {
		screen_rect_ = GetScreenRect ();

		position_ = pos;
		scale_ = size;

		// pos and size are given in 1080x1920 design units and scaled to the fitted area;
		// position_ and scale_ keep the unscaled values.
		pos.x *= screen_rect_.width / 1080;
		pos.y *= screen_rect_.height / 1920;
		size.x *= screen_rect_.width / 1080;
		size.y *= screen_rect_.height / 1920;

		// Margins centre the view, then shift it by pos. On a full 1080x1920 area, size 540x960
		// with pos (100,0) gives left 370, right 170, and bottom and top 480, all truncated to
		// int.
		float left = screen_rect_.x + (screen_rect_.width - size.x)*0.5f + pos.x;
		float right = screen_rect_.x + (screen_rect_.width - size.x)*0.5f - pos.x;
		float bottom = screen_rect_.y + (screen_rect_.height - size.y)*0.5f - pos.y;
		float top = screen_rect_.y + (screen_rect_.height - size.y)*0.5f + pos.y;
		web_view_object_.SetMargins ((int)left, (int)bottom, (int)right, (int)top);
	}
}
