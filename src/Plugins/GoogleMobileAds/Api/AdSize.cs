/*
 * Holds a width and a height for an ad, with preset sizes as static fields; SmartBanner uses -1
 * for both.
 */
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		private int width;
		private int height;


		/// <summary>
		/// The presets are public writable fields, so reassigning one changes it for every later
		/// reader.
		/// </summary>
		public static AdSize Banner = new AdSize(320, 50);

		public static AdSize MediumRectangle = new AdSize(300, 250);

		public static AdSize IABBanner = new AdSize(468, 60);

		public static AdSize Leaderboard = new AdSize(728, 90);

		public static AdSize SmartBanner = new AdSize(-1, -1);

		public int Width
		{
			get { return width; }
		}

		public int Height
		{
			get { return height; }
		}

		public AdSize(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

	}

}
