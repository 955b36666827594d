// Plain stand-in for the ad SDK's settings (an ad service): the web-view banner and icon settings
// that the ad SDK hands to AdWebViewBanner and AdWebViewIcon.
public class AdSetting {
	public class WebView {
		public enum Gravity { TOP, CENTER, BOTTOM }

		public enum OpenMode { DIRECT, TYPE }

		/// <summary>
		/// Distances in pixels from each screen edge, and the view's size.
		/// </summary>
		public struct Margin {
			public int Left, Top, Right, Bottom, Width, Height;
		}

		public class BannerList {
			public string type = string.Empty;
			public Gravity gravity = Gravity.BOTTOM;
			public Margin margin;
			public bool automaticDisplay;

			public string TypeToString {
				get { return type; }
			}
		}

		public class Icon {
			public string type = string.Empty;
			public OpenMode mode = OpenMode.DIRECT;
			public Margin margin;
			public bool automaticDisplay;

			public string TypeToString {
				get { return type; }
			}
		}
	}
}
