using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Crisis
{
  /// <summary>
  /// Builds one site marker image of 145 by 115 pixels by layering the site, outline, wrench,
  /// plane, crosshairs, AA, arrows and front letter. It also records where each part sits so clicks
  /// and buttons can find it.
  /// </summary>
  public class SiteImageCluster
  {
    /// <summary>
    /// These are bit flags and can be ORed together; FlagAttribute checks any single bit.
    /// </summary>
    public const int SHOW_FRONT = 1;
    public const int SHOW_WRENCH = 2;
    public const int SHOW_INTERCEPT = 4;
    public const int SHOW_CROSSHAIRS = 8;
    public const int SHOW_AA = 0x10;
    public const int SHOW_UNDESTROYED = 0x20;
    public const int SHOW_NIGHT = 0x40;
    public const int SHOW_BREAKTHROUGH = 0x80;

    /// <summary>
    /// This font is static and shared by every cluster, so it must never be disposed through one
    /// instance.
    /// </summary>
    public static readonly Font FrontFont = new Font("Arial", 14, System.Drawing.FontStyle.Bold);
    private int facOutlineWidth;
    private int facOutlineHeight;
    private Image facOutlineImg;
    // the drawing area that dynamically changes and is returned to the caller
    private Bitmap DrawArea;
    // the background color that must be drawn in an area before the image is drawn over it 
    private Color BackgroundImageColor;
    // the front letter that is drawn over the top of the background, so always visible, even if the site images themselves don't fill the area
    private string frontLetter;
    private int frontOffsetX;
    private int frontOffsetY;
    // crosshairs (Image) is an obj, so can't be const, but cannot be changed anyway
    private Bitmap larrowsBm;
    private int larrowsOffsetX;
    private int larrowsOffsetY;

    private Bitmap rarrowsBm;
    private int rarrowsOffsetX;
    private int rarrowsOffsetY;

    private Bitmap hairsBm;
    private int hairsOffsetX;
    private int hairsOffsetY;

    private Bitmap aaBm;
    private int aaOffsetX;
    private int aaOffsetY;

    private Image interceptImg;
    private int interceptWidth;
    private int interceptHeight;
    private int interceptOffsetX;
    private int interceptOffsetY;
    private bool isNoBackground;
    private bool unDestroyedIsNoBackground;
    private Color? SiteBackgroundColor;

    // the site image not damaged
    private Image siteImg;
    private int siteWidth;
    private int siteHeight;

    // site image with min damage
    private Image unDestroyedSiteImg;
    private int unDestroyedSiteWidth;
    private int unDestroyedSiteHeight;

    // site debug use
    private string mSiteName;
    private int mRaidId;

    // crosshairs button name
    private string hairsName;
    private int hairsWidth;
    private int hairsHeight;
    // AA button name
    private string aaName;
    private int aaWidth;
    private int aaHeight;
    // rarrows button name
    private int rarrowsWidth;
    private int rarrowsHeight;

    // larrows button name
    private int larrowsWidth;
    private int larrowsHeight;

    private Image wrenchImg;
    private int wrenchWidth;
    private int wrenchHeight;
    private int wrenchOffsetX;
    private int wrenchOffsetY;
    // site offsets
    private int siteOffsetX;
    private int siteOffsetY;
    // undestroyed site offsets
    private int unDestroyedSiteOffsetX;
    private int unDestroyedSiteOffsetY;
    // facility outline image's offsets
    private int facOutlineOffsetX;
    private int facOutlineOffsetY;



    /// <summary>
    /// Each instance field is assigned from aFrom. The images and the DrawArea bitmap are shared
    /// references, so drawing into one cluster also changes the other.
    /// </summary>
    public SiteImageCluster(SiteImageCluster aFrom)
    {
      // all values below are copied
      facOutlineWidth = aFrom.facOutlineWidth;
      facOutlineHeight = aFrom.facOutlineHeight;
      facOutlineImg = aFrom.facOutlineImg;
      DrawArea = aFrom.DrawArea;
      BackgroundImageColor = aFrom.BackgroundImageColor;
      SiteBackgroundColor = aFrom.SiteBackgroundColor;
      mSiteName = aFrom.mSiteName;
      mRaidId = aFrom.mRaidId;

      frontLetter = aFrom.frontLetter;
      frontOffsetX = aFrom.frontOffsetX;
      frontOffsetY = aFrom.frontOffsetY;

      hairsBm = aFrom.hairsBm;
      hairsOffsetX = aFrom.hairsOffsetX;
      hairsOffsetY = aFrom.hairsOffsetY;
      larrowsBm = aFrom.larrowsBm;
      larrowsOffsetX = aFrom.larrowsOffsetX;
      larrowsOffsetY = aFrom.larrowsOffsetY;
      rarrowsBm = aFrom.rarrowsBm;
      rarrowsOffsetX = aFrom.rarrowsOffsetX;
      rarrowsOffsetY = aFrom.rarrowsOffsetY;

      aaBm = aFrom.aaBm;
      aaOffsetX = aFrom.aaOffsetX;
      aaOffsetY = aFrom.aaOffsetY;

      interceptImg = aFrom.interceptImg;
      interceptWidth = aFrom.interceptWidth;
      interceptHeight = aFrom.interceptHeight;
      interceptOffsetX = aFrom.interceptOffsetX;
      interceptOffsetY = aFrom.interceptOffsetY;

      isNoBackground = aFrom.isNoBackground;
      unDestroyedIsNoBackground = aFrom.unDestroyedIsNoBackground;

      SiteBackgroundColor = aFrom.SiteBackgroundColor;
      siteImg = aFrom.siteImg;
      siteWidth = aFrom.siteWidth;
      siteHeight = aFrom.siteHeight;

      unDestroyedSiteImg = aFrom.unDestroyedSiteImg;
      unDestroyedSiteWidth = aFrom.unDestroyedSiteWidth;
      unDestroyedSiteHeight = aFrom.unDestroyedSiteHeight;

      mSiteName = aFrom.mSiteName;
      mRaidId = aFrom.mRaidId;

      hairsName = aFrom.hairsName;
      hairsWidth = aFrom.hairsWidth;
      hairsHeight = aFrom.hairsHeight;
      aaName = aFrom.aaName;
      aaWidth = aFrom.aaWidth;
      aaHeight = aFrom.aaHeight;

      larrowsWidth = aFrom.larrowsWidth;
      larrowsHeight = aFrom.larrowsHeight;
      rarrowsWidth = aFrom.rarrowsWidth;
      rarrowsHeight = aFrom.rarrowsHeight;

      wrenchImg = aFrom.wrenchImg;
      wrenchWidth = aFrom.wrenchWidth;
      wrenchHeight = aFrom.wrenchHeight;
      wrenchOffsetX = aFrom.wrenchOffsetX;
      wrenchOffsetY = aFrom.wrenchOffsetY;

      siteOffsetX = aFrom.siteOffsetX;
      siteOffsetY = aFrom.siteOffsetY;
      unDestroyedSiteOffsetX = aFrom.unDestroyedSiteOffsetX;
      unDestroyedSiteOffsetY = aFrom.unDestroyedSiteOffsetY;
      facOutlineOffsetX = aFrom.facOutlineOffsetX;
      facOutlineOffsetY = aFrom.facOutlineOffsetY;
    }




    /// <summary>
    /// the constructor that takes in info on the images that can appear in a site cluster to fill in the 
    /// images in the constructor
    /// </summary>
    public SiteImageCluster(ExtendedSiteItem aEsi, ResourceImages aRii, bool aShowFlag, Color? aSiteBackgroundColor, int aFlags)
    {
      // Every offset below is worked out from this size. For example, an image 40 wide gets an X
      // offset of 72 - 20 = 52.
      DrawArea = new Bitmap(145, 115);
      BackgroundImageColor = Utility.GetBackColor(aEsi.TypeValue);

      SiteBackgroundColor = aSiteBackgroundColor;
      mSiteName = aEsi.NameValue;
      int raidIdx = Utility.Work.Raids.FindTargetSiteId(aEsi.IdValue);
      // The raid index is checked against the raid count; when no raid is found the id is -1.
      mRaidId = (raidIdx >= 0 && raidIdx < Utility.Work.Raids.GetCount()) ? Utility.Work.Raids[raidIdx].RaidIdValue : -1;
      frontLetter = aEsi.FrontValue;
      facOutlineImg = null;
      // Only industrial targets with hit points left get an outline, so a crater never has one.
      if (aEsi.IsIndustrialTarget() && aEsi.HpValue > 0)
      {
        if (aEsi.IsLargeTarget())
        {
          facOutlineImg = aRii.LrgFacOutline;
        }
        else
        {
          facOutlineImg = aRii.MedFacOutline;
        }
      }


      facOutlineWidth = facOutlineImg != null ? facOutlineImg.Width : 0;
      facOutlineHeight = facOutlineImg != null ? facOutlineImg.Height : 0;

      rarrowsBm = null;
      // Breakthrough arrows are chosen by comparing the site name to fixed strings, so renaming a
      // site changes whether it shows arrows.
      if (aEsi.NameValue == "Strasbourg" || aEsi.NameValue == "Milan")
      {
        rarrowsBm = aRii.RArrows;
        rarrowsWidth = rarrowsBm.Width;
        rarrowsHeight = rarrowsBm.Height;
      }
      larrowsBm = null;
      if (aEsi.NameValue == "Prague")
      {
        larrowsBm = aRii.LArrows;
        larrowsWidth = larrowsBm.Width;
        larrowsHeight = larrowsBm.Height;
      }

      siteImg = ExtendedSiteItem.FillButtonImage(aEsi.OwnerValue, aEsi.TypeValue, aEsi.FacSizeValue, aEsi.HpValue, aEsi.RegionNumValue, out isNoBackground, aRii, aShowFlag);
      siteWidth = siteImg != null ? siteImg.Width : 0;
      siteHeight = siteImg != null ? siteImg.Height : 0;

      // Passing 10 hit points makes sure the crater branch is skipped, so this image is the intact
      // version of the site even when the site is destroyed.
      unDestroyedSiteImg = ExtendedSiteItem.FillButtonImage(aEsi.OwnerValue, aEsi.TypeValue, aEsi.FacSizeValue, 10, aEsi.RegionNumValue, out unDestroyedIsNoBackground, aRii, aShowFlag);
      unDestroyedSiteWidth = unDestroyedSiteImg != null ? unDestroyedSiteImg.Width : 0;
      unDestroyedSiteHeight = unDestroyedSiteImg != null ? unDestroyedSiteImg.Height : 0;

      // could separate this button formation from the ORD and mission creation, so internal and more testable
      // also, should probably be flags in a list, then we remove the need to pass this data in at all
      hairsName = CreateHairsButtonName(aRii, aEsi.RaidSize, aEsi.IdValue, out hairsBm, aFlags);
      hairsWidth = hairsBm != null ? hairsBm.Width : 0;
      hairsHeight = hairsBm != null ? hairsBm.Height : 0;

      aaName = CreateAaButtonName(aRii, aEsi, out aaBm);
      aaWidth = aaBm != null ? aaBm.Width : 0;
      aaHeight = aaBm != null ? aaBm.Height : 0;

      wrenchImg = GetWrenchImage(aEsi.Repair, aEsi.HpValue, aRii);
      wrenchWidth = wrenchImg != null ? wrenchImg.Width : 0;
      wrenchHeight = wrenchImg != null ? wrenchImg.Height : 0;

      interceptImg = null;
      if (aEsi.IsIntercepted)
      {
        interceptImg = aRii.Plane;
      }
      interceptWidth = interceptImg != null ? interceptImg.Width : 0;
      interceptHeight = interceptImg != null ? interceptImg.Height : 0;

      // ideally would have constants for this, and hope it doesn't change now - displayed images likely won't change
      // image positions in cluster
      siteOffsetX = (DrawArea.Width / 2) - (siteWidth / 2);
      siteOffsetY = (DrawArea.Height / 2) - (siteHeight / 2);

      unDestroyedSiteOffsetX = (DrawArea.Width / 2) - (unDestroyedSiteWidth / 2);
      unDestroyedSiteOffsetY = (DrawArea.Height / 2) - (unDestroyedSiteHeight / 2);

      hairsOffsetX = (DrawArea.Width / 2) - (hairsWidth / 2);
      hairsOffsetY = (DrawArea.Height / 2) - (hairsHeight / 2);

      aaOffsetX = (DrawArea.Width / 2) - (aaWidth / 2);
      // The AA mark goes below the site image with a 2 pixel gap. The site height is used, so the
      // AA mark moves with the site picture.
      aaOffsetY = (DrawArea.Height / 2) + (siteHeight / 2) + 2 + (aaHeight / 2);

      rarrowsOffsetX = (DrawArea.Width / 2) - (rarrowsWidth / 2);
      rarrowsOffsetY = (DrawArea.Height / 2) + (siteHeight / 2) + 12 + (rarrowsHeight / 2);

      larrowsOffsetX = (DrawArea.Width / 2) - (larrowsWidth / 2);
      larrowsOffsetY = (DrawArea.Height / 2) + (siteHeight / 2) + 12 + (larrowsHeight / 2);

      facOutlineOffsetX = (DrawArea.Width / 2) - (facOutlineWidth / 2);
      facOutlineOffsetY = (DrawArea.Height / 2) - (facOutlineHeight / 2) - 4;

      // The plane goes 10 pixels to the left of the outline if there is one, otherwise 10 pixels
      // to the left of the site. The wrench is placed the same way on the right side.
      interceptOffsetX = facOutlineImg != null ? facOutlineOffsetX - interceptWidth - 10 : siteOffsetX - interceptWidth - 10;
      interceptOffsetY = (DrawArea.Height / 2) - (interceptHeight / 2);
      wrenchOffsetX = facOutlineImg != null ? facOutlineOffsetX + facOutlineWidth + 10 : siteOffsetX + siteWidth + 10;
      wrenchOffsetY = (DrawArea.Height / 2) - (wrenchHeight / 2);

      frontOffsetX = facOutlineImg != null ? facOutlineOffsetX - 20 : siteOffsetX - 20;
      // The front letter sits 50 above the vertical centre, so Y = 57 - 50 = 7 inside the draw
      // area.
      frontOffsetY = (DrawArea.Height / 2) - 50;
    }

    /// <summary>
    /// The out parameter receives the crosshairs bitmap, not an AA bitmap. It returns null and no
    /// bitmap when there is no raid size, no raid, or a night raid without SHOW_NIGHT.
    /// </summary>
    public string CreateHairsButtonName(ResourceImages rii, ExtendedSiteItem.RaidSz aRaidSize, int aSiteId, out Bitmap aHairsBm, int aFlags)
    {
      aHairsBm = null;
      if (aRaidSize == ExtendedSiteItem.RaidSz.NONE)
      {
        return null;
      }

      RaidItem raid = Utility.Work.Raids.GetTargetSiteId(aSiteId);
      if (raid == null)
      {
        return null;
      }

      // HACK - should not find raid and still be null
      if (raid.RType == RaidItem.RaidType.NIGHT && !FlagAttribute(aFlags, SHOW_NIGHT))
      {
        return null;
      }

      switch (aRaidSize)
      {
        case ExtendedSiteItem.RaidSz.LARGE:
          aHairsBm = rii.CrosshairsHeavy;
          return Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_CROSSHAIRS_HEAVY, raid.RaidIdValue.ToString(), "");
        case ExtendedSiteItem.RaidSz.MEDIUM:
          aHairsBm = rii.Crosshairs;
          return Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_CROSSHAIRS_MEDIUM, raid.RaidIdValue.ToString(), "");
        case ExtendedSiteItem.RaidSz.SMALL:
          aHairsBm = rii.CrosshairsLight;
          return Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_CROSSHAIRS_LIGHT, raid.RaidIdValue.ToString(), "");
        default:
          return null;
      }


    }

    /// <summary>
    /// Every AA level uses the same TYPE_SITE name with the site id; only the bitmap changes.
    /// </summary>
    public string CreateAaButtonName(ResourceImages rii, SiteItem aSi, out Bitmap aaBm)
    {
      aaBm = null;
      switch (aSi.AALevel)
      {
        case AirCombatTables.AaType.HEAVY:
          aaBm = rii.Aa3;
          return Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, aSi.IdValue.ToString(), "");
        case AirCombatTables.AaType.MEDIUM:
          aaBm = rii.Aa2;
          return Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, aSi.IdValue.ToString(), "");
        case AirCombatTables.AaType.LIGHT:
          aaBm = rii.Aa1;
          return Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, aSi.IdValue.ToString(), "");
        default:
          return null;
      }

    }

    /// <summary>
    /// The layers are drawn in order, each over the one before: outline, bordered site, wrench,
    /// plane, crosshairs, AA, arrows, and front letter last. The same DrawArea bitmap is drawn into
    /// and returned each call, so a new frame draws over the last one unless a background colour
    /// clears it first.
    /// </summary>
    public Image FillExtendedButtonImage(int aFlags)
    {
      // used to do a single draw call, but as the background of the image is inside the image, we need to break the process
      // into several discrete steps, first maximum extents with border, then background inside that, then image, so mask is correct
      using (Graphics graphics = Graphics.FromImage(DrawArea))
      {
        // Without a background colour the area is never cleared, so earlier drawings stay
        // underneath.
        if (SiteBackgroundColor != null)
        {
          graphics.Clear((Color)SiteBackgroundColor);
        }

        // facIndex - just draw it
        if (facOutlineImg != null)
        {
          graphics.DrawImage(facOutlineImg, facOutlineOffsetX, facOutlineOffsetY);
        }

        // draw the backround and the site image
        if (unDestroyedSiteImg != null && FlagAttribute(aFlags, SHOW_UNDESTROYED))
        {
          // The intact image is centred by its own offsets, as its size may differ from the
          // crater's.
          graphics.DrawRectangle(Pens.Black, unDestroyedSiteOffsetX - 1, unDestroyedSiteOffsetY - 1, unDestroyedSiteWidth + 2, unDestroyedSiteHeight + 2);
          if (!unDestroyedIsNoBackground)
          {
            using (SolidBrush brush = new SolidBrush(BackgroundImageColor))
              graphics.FillRectangle(brush, unDestroyedSiteOffsetX, unDestroyedSiteOffsetY, unDestroyedSiteWidth, unDestroyedSiteHeight);
          }
          graphics.DrawImage(unDestroyedSiteImg, unDestroyedSiteOffsetX, unDestroyedSiteOffsetY);
        }
        else
        {
          if (siteImg != null)
          {
            graphics.DrawRectangle(Pens.Black, siteOffsetX - 1, siteOffsetY - 1, siteWidth + 2, siteHeight + 2);
            if (!isNoBackground)
            {
              using (SolidBrush brush = new SolidBrush(BackgroundImageColor))
                graphics.FillRectangle(brush, siteOffsetX, siteOffsetY, siteWidth, siteHeight);
            }
            graphics.DrawImage(siteImg, siteOffsetX, siteOffsetY);
          }
        }

        // draw wrench in slot
        if (wrenchImg != null && FlagAttribute(aFlags, SHOW_WRENCH))
        {
          graphics.DrawImage(wrenchImg, wrenchOffsetX, wrenchOffsetY);
        }

        // draw intercept in slot
        if (interceptImg != null && FlagAttribute(aFlags, SHOW_INTERCEPT))
        {
          graphics.DrawImage(interceptImg, interceptOffsetX, interceptOffsetY);
        }

        // default cross image
        if (hairsBm != null && FlagAttribute(aFlags, SHOW_CROSSHAIRS))
        {
          graphics.DrawImage(hairsBm, hairsOffsetX, hairsOffsetY);
        }

        // AA buttons
        if (aaBm != null && FlagAttribute(aFlags, SHOW_AA))
        {
          graphics.DrawImage(aaBm, aaOffsetX, aaOffsetY);
        }

        // rarrows
        if (rarrowsBm != null && FlagAttribute(aFlags, SHOW_BREAKTHROUGH))
        {
          graphics.DrawImage(rarrowsBm, rarrowsOffsetX, rarrowsOffsetY);
        }

        // larrows
        if (larrowsBm != null && FlagAttribute(aFlags, SHOW_BREAKTHROUGH))
        {
          graphics.DrawImage(larrowsBm, larrowsOffsetX, larrowsOffsetY);
        }

        // draw the front over the top
        if (FlagAttribute(aFlags, SHOW_FRONT))
        {
          // The light grey copy is drawn one pixel down and to the right first, so it shows as a
          // shadow behind the black letter.
          graphics.DrawString(frontLetter, FrontFont, Brushes.LightGray, frontOffsetX + 6, frontOffsetY + 11);
          graphics.DrawString(frontLetter, FrontFont, Brushes.Black, frontOffsetX + 5, frontOffsetY + 10);
        }

        graphics.Dispose();
      }

      return DrawArea;
    }


    private bool FlagAttribute(int aFlags, int aAttrib)
    {
      return (aFlags & aAttrib) != 0;
    }


    /// <summary>
    /// A site with no hit points never gets a wrench, whatever the repair need.
    /// </summary>
    public Image GetWrenchImage(ExtendedSiteItem.RepairNeed aRepair, int aHp, ResourceImages aRii)
    {
      Bitmap wrench = null;

      if(aHp <= 0)
      {
        return null;
      }

      if (aRepair == ExtendedSiteItem.RepairNeed.CRITICAL)
      {
        wrench = aRii.Redwrench;
      }
      else if (aRepair == ExtendedSiteItem.RepairNeed.MODERATE)
      {
        wrench = aRii.Yellowwrench;
      }
      else if (aRepair == ExtendedSiteItem.RepairNeed.MINOR)
      {
        wrench = aRii.Orangewrench;
      }

      return wrench;
    }

    /// <summary>
    /// Adds the whole marker as a plain image, then adds one clickable button whose area depends on
    /// the button type.
    /// </summary>
    internal void Draw(List<Drawer> aDrawL, Control aParent, int aX, int aY, SiteItem.SiteButtonType aButtonType, int aFlags)
    {
      Image outerButtonImage = FillExtendedButtonImage(aFlags);
      string outButtonName = Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, mSiteName, "sic");
      aDrawL.Add(new ImageDrawer(aX, aY, outButtonName, (Bitmap)outerButtonImage));

      Bitmap mapImage;
      int imageOffsetX = 0;
      int imageOffsetY = 0;
      Rectangle mapEmptyRect;
      switch (aButtonType)
      {
        case SiteItem.SiteButtonType.FULL:
          outButtonName = Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, mSiteName, "full");
          mapImage = new Bitmap(outerButtonImage.Width, outerButtonImage.Height);
          mapEmptyRect = new Rectangle();
          break;
        case SiteItem.SiteButtonType.SITE:
        case SiteItem.SiteButtonType.HAIR:
          if (hairsBm != null)
          {
            imageOffsetX = hairsOffsetX;
            imageOffsetY = hairsOffsetY;
            mapImage = new Bitmap(hairsWidth, hairsHeight);
            // The crosshairs button is always named as heavy, whatever the raid size; IsCrossHairs
            // accepts all three names.
            outButtonName = Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_CROSSHAIRS_HEAVY, mRaidId.ToString(), "");
            int emptyOffsetX;
            int emptyOffsetY;
            mapEmptyRect = GetSiteEmptyArea(out emptyOffsetX, out emptyOffsetY);
            // The site area is moved to map coordinates here so the double button can hit-test
            // both areas. In the branch without crosshairs it is reset to empty, which makes it a
            // plain image button.
            mapEmptyRect.X += aX;
            mapEmptyRect.Y += aY;
          }
          else
          {
            mapEmptyRect = GetSiteEmptyArea(out imageOffsetX, out imageOffsetY);
            // A cluster with no site image gives an empty rectangle, so no button is added for it.
            if (mapEmptyRect.Width > 0)
            { mapImage = new Bitmap(mapEmptyRect.Width, mapEmptyRect.Height); }
            else
            { mapImage = null; }

            outButtonName = Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, mSiteName, ExtendedSiteItem.TYPE_SITE);
            mapEmptyRect = new Rectangle();
          }
          break;
        default:
          mapImage = null;
          mapEmptyRect = new Rectangle();
          break;
      }


      if (mapImage != null)
      {
        if (mapEmptyRect.Width > 0)
        {
          string sit = Utility.PackButtonNameGeneral(ExtendedSiteItem.TYPE_SITE, mSiteName, ExtendedSiteItem.TYPE_SITE);

          aDrawL.Add(new DoubleImageButtonDrawer(aParent, outButtonName, aX + imageOffsetX, aY + imageOffsetY, mapImage, mapEmptyRect, sit));
        }
        else
        {
          aDrawL.Add(new ImageButtonDrawer(aParent, outButtonName, aX + imageOffsetX, aY + imageOffsetY, mapImage));
        }

      }

    }


    /// <summary>
    /// a routine to return FALSE if the empty area of the image that is not covered by either the facility outline, or the site that it contains,
    /// and therefore any click of the mouse on it must be handled as purely on the map
    /// </summary>
    public bool IsClickInSiteArea(int aMouseOffsetX, int aMouseOffsetY)
    {
      int offsetX;
      int offsetY;

      Rectangle siteArea = GetSiteEmptyArea(out offsetX, out offsetY);

      if (siteArea.Contains(new Point(aMouseOffsetX, aMouseOffsetY)))
      {
        return true;
      }
      return false;
    }




    /// <summary>
    /// return the area of a SiteCluster that denotes the true Site area, to be used for clicking and all other mouse interactions
    /// should be a NOP if no facility outline, as ths site area will then be set to itself
    /// </summary>
    /// <returns>a rectangle of the true Site area and set of coords of the Rect OUT parameters for easy restructuring</returns>
    public Rectangle GetSiteEmptyArea(out int offsetX, out int offsetY)
    {
      if (facOutlineImg != null)
      {
        // With an outline the site area is grown by 4 pixels on each side, so a 40 by 30 site
        // gives a 48 by 38 area.
        offsetX = siteOffsetX - 4;
        offsetY = siteOffsetY - 4;
        return new Rectangle(offsetX, offsetY, siteWidth + 8, siteHeight + 8);
      }
      else if (siteImg != null)
      {
        offsetX = siteOffsetX;
        offsetY = siteOffsetY;
        return new Rectangle(offsetX, offsetY, siteWidth, siteHeight);
      }
      else
      {
        offsetX = 0;
        offsetY = 0;
        return new Rectangle();
      }
    }


  }
}
