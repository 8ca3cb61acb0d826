/*
 * Groups the game's bitmaps as settable properties so one object can carry every loaded image to
 * the code that draws them. Each property is a plain auto-property with no logic, so every image
 * starts null until it is assigned. Nothing in this class loads, copies or disposes the images;
 * whoever assigns them keeps charge of their lifetime.
 */
using System.Drawing;

namespace Crisis
{
    public class ResourceImages
	{
		#region Auto-properties

		public Bitmap Plane
		{
			get;
			set;
		}

		public Bitmap Redwrench
		{
			get;
			set;
		}

		public Bitmap Yellowwrench
		{
			get;
			set;
		}

		public Bitmap Orangewrench
		{
			get;
			set;
		}

		public Bitmap CrosshairsHeavy
		{
			get;
			set;
		}

		public Bitmap Crosshairs
		{
			get;
			set;
		}

		public Bitmap CrosshairsLight
		{
			get;
			set;
		}

		/// <summary>
		/// The three numbered AA images are separate, unrelated properties, and nothing here picks
		/// one by number.
		/// </summary>
		public Bitmap Aa1
		{
			get;
			set;
		}

		public Bitmap Aa2
		{
			get;
			set;
		}

		public Bitmap Aa3
		{
			get;
			set;
		}

		public Bitmap LArrows
		{
			get;
			set;
		}

		public Bitmap RArrows
		{
			get;
			set;
		}

		public Bitmap MedFacOutline
		{
			get;
			set;
		}

		public Bitmap LrgFacOutline
		{
			get;
			set;
		}

		public Bitmap Sairfac
		{
			get;
			set;
		}

		public Bitmap Lairfac
		{
			get;
			set;
		}

		public Bitmap Stankfac
		{
			get;
			set;
		}

		public Bitmap Ltankfac
		{
			get;
			set;
		}

		public Bitmap Sinvasion
		{
			get;
			set;
		}

		public Bitmap Uboat
		{
			get;
			set;
		}

		public Bitmap Sinfluence
		{
			get;
			set;
		}

		public Bitmap Sinfluence2
		{
			get;
			set;
		}

		public Bitmap Farm
		{
			get;
			set;
		}

		public Bitmap Scity
		{
			get;
			set;
		}

		/// <summary>
		/// The crater images are likewise independent properties with no ordering between them.
		/// </summary>
		public Bitmap Crater1b
		{
			get;
			set;
		}

		public Bitmap Crater2
		{
			get;
			set;
		}

		public Bitmap Ussrflag
		{
			get;
			set;
		}

		public Bitmap Usbflag
		{
			get;
			set;
		}

		public Bitmap Naziflag
		{
			get;
			set;
		}
		#endregion
	}
}
