/*
 * Extends a site record with raid size, interception and repair state, plus an optional
 * SiteImageCluster that draws the site and hit-tests clicks on it. Static helpers pick a site's
 * picture: a side flag when asked for and one exists, then a crater for a destroyed target,
 * otherwise an image chosen by site type and facility size. DrawSite and IsClickInSiteArea hand
 * their work to the cluster, so a cluster must be assigned before drawing.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using NLog;

namespace Crisis
{
  public class ExtendedSiteItem : SiteItem
  {
    public enum RaidSz
    {
    /// <summary>
    /// Order runs from largest to none; NONE is what the constructors set, and the cluster builds
    /// no crosshairs marker for it.
    /// </summary>
    LARGE = 0, MEDIUM = 1, SMALL = 2, NONE = 3
    }

    public enum RepairNeed
    {
    CRITICAL = 0, MODERATE = 1, MINOR = 2, NONE = 3
    }
    public const int FLAGS_NONE = 0; // no SiteImageCluster.SHOW_* flag
    /// <summary>
    /// These three strings are the crosshairs button-name prefixes for large, medium and small
    /// raids, and the only names IsCrossHairs accepts.
    /// </summary>
    public const string TYPE_CROSSHAIRS_HEAVY = "crosshairsHeavy";
    public const string TYPE_CROSSHAIRS_MEDIUM = "crosshairsMedium";
    public const string TYPE_CROSSHAIRS_LIGHT = "crosshairsLight";
    public const string TYPE_SITE = "site";

    public SiteImageCluster Cluster
    {
      get;
      set;
    }

    public RaidSz RaidSize
    {
      get;
      set;
    }

    public bool IsIntercepted
    {
      get;
      set;
    }

    public RepairNeed Repair
    {
      get;
      set;
    }

    public ExtendedSiteItem() : base()
    {
      RaidSize = RaidSz.NONE;
      IsIntercepted = false;
      Repair = RepairNeed.NONE;
      Cluster = null;
    }

    /// <summary>
    /// Uses the parameterless base constructor, so only the extended fields come from aFrom. The
    /// cluster is rebuilt through its copy constructor, giving each item its own cluster object,
    /// though that copy still refers to the same images and drawing bitmap.
    /// </summary>
    public ExtendedSiteItem(ExtendedSiteItem aFrom) : base()
    {
      RaidSize = aFrom.RaidSize;
      IsIntercepted = aFrom.IsIntercepted;
      Repair = aFrom.Repair;
      if (aFrom.Cluster != null)
      {
        Cluster = new SiteImageCluster(aFrom.Cluster);
      }
      else
      {
        Cluster = null;
      }
    }

    /// <summary>
    /// Wraps an existing SiteItem with no raid, interception or repair marks; the cluster stays
    /// null until one is assigned.
    /// </summary>
    public ExtendedSiteItem(SiteItem aSi) : base(aSi)
    {
      RaidSize = RaidSz.NONE;
      IsIntercepted = false;
      Repair = RepairNeed.NONE;
      Cluster = null;
    }

    public ExtendedSiteItem(SiteItem aSi, RaidSz aRaidSize, bool aIsIntercepted, RepairNeed aRepair)
      : base(aSi)
    {
      RaidSize = aRaidSize;
      IsIntercepted = aIsIntercepted;
      Repair = aRepair;
      Cluster = null;
    }

    public override string ToString()
    {
      // Only reports whether a cluster is present, not its contents.
      string clusterDetails = this.Cluster != null ? "set" : "null";
      return "RaidSize=" + RaidSize + ", IsIntercept=" + IsIntercepted + ", Repair=" + Repair +
        ", SiteId=" + IdValue + ", Name='" + NameValue + "', Cluster=" + clusterDetails;
    }


    public bool DrawSite(Control aParent, int aCenterX, int aCenterY, List<Drawer> aDrawL,
      ResourceImages aRii, int aFlags)
    {
      // Places the cluster's top-left 55 pixels left of and 30 above the given centre. HAIR makes
      // a crosshairs button when a raid marker exists, otherwise a plain site button. The result
      // is always true.
      Cluster.Draw(aDrawL, aParent, aCenterX - 55, aCenterY - 30, SiteItem.SiteButtonType.HAIR, aFlags);
      return true;
    }

    /// <summary>
    /// Prepares site image to use.
    /// </summary>
    public static Image FillButtonImage(Utility.Side aSide, SType sType, FacSize aFacSize, int aHpLeft, int aRegionId,
      out bool aNoBackground, ResourceImages aRii, bool aShowFlag)
    {
      // Assigned first so every return path sets it; only the crater path sets it true.
      aNoBackground = false;

      // The flag comes before the damage check, so a flagged site shows its flag even when
      // destroyed.
      if (aShowFlag)
      {
        Image flag = ReturnFlagImage(aSide, aRegionId, aRii);
        if (flag != null)
        {
          return flag;
        }
      }

      // A target at zero or negative HP gets a crater and no background fill; non-target types
      // ignore HP.
      if (IsTarget(sType) && aHpLeft < 1)
      {
        aNoBackground = true;
        return CraterImage(sType, aRii);
      }
      return TargetImage(sType, aFacSize, aRii);
    }

    public static Bitmap CraterImage(SiteItem.SType sType, ResourceImages aRii)
    {
      Bitmap crater;
      // Industrial targets use Crater1b; every other target uses Crater2.
      if (IsIndustrialTarget(sType))
      {
        crater = aRii.Crater1b;
      }
      else
      {
        crater = aRii.Crater2;
      }
      return crater;
    }

    /// <summary>
    /// Prepares site image to use, 
    /// </summary>
    public static Image FillSiteImage(SiteItem.SType sType, FacSize aFacSize, int aHpLeft, out bool aNoBackground,
      ResourceImages aRii)
    {
      // Same as FillButtonImage without the flag step.
      aNoBackground = false;
      if (IsTarget(sType) && aHpLeft < 1)
      {
        aNoBackground = true;
        return CraterImage(sType, aRii);
      }
      return TargetImage(sType, aFacSize, aRii);
    }

    public static Image TargetImage(SiteItem.SType sType, FacSize aFacSize, ResourceImages aRii)
    {
      switch (sType)
      {
        case SType.AIRBAS:
        case SType.AIRINT:
        case SType.AIRADV:
        case SType.AIRJET:
          // Only FacSize.LRG picks the large image; any other size gets the small one.
          return aFacSize == FacSize.LRG ? aRii.Lairfac : aRii.Sairfac;
        case SType.ARMY:
        case SType.PZBAS:
        case SType.PZINT:
        case SType.PZADV:
        case SType.PZMONSTER:
          return aFacSize == FacSize.LRG ? aRii.Ltankfac : aRii.Stankfac;
        case SType.INVASION:
          return aRii.Sinvasion;
        case SType.UBOAT:
          return aRii.Uboat;
        case SType.SPECIAL1:
          return aRii.Sinfluence;
        case SType.SPECIAL2:
          return aRii.Sinfluence2;
        case SType.NONE:
          return aRii.Farm;
        // Any type not listed above falls back to the city image.
        default:
          return aRii.Scity;
      }
    }

    // slightly hacky - this should be replaced by a return image, and place the flag drawn with the orded masks
    // to make it "show through" any other site markers (at the moment, both site image and flag are drawn)
    private static Image ReturnFlagImage(Utility.Side aSide, int aRegionId, ResourceImages aRii)
    {
      switch (aSide)
      {
        case Utility.Side.EASTALLY:
          return aRii.Ussrflag;
        case Utility.Side.WESTALLY:
          return aRii.Usbflag;
        case Utility.Side.AXIS:
          // An Axis flag is shown only in external regions; null lets the caller fall through to
          // the site image.
          if (RegionItem.IsExternalRegion(aRegionId))
          {
            return aRii.Naziflag;
          }
          return null;
        default:
          return null;
      }
    }

    public static bool IsCrossHairs(string aName)
    {
      // Exact, case-sensitive match; null gives false.
      return aName == TYPE_CROSSHAIRS_HEAVY || aName == TYPE_CROSSHAIRS_MEDIUM || aName == TYPE_CROSSHAIRS_LIGHT; 
    }

    public bool IsClickInSiteArea( int mouseOffsetX, int mouseOffsetY)
    {
      // A null cluster counts as a miss; the offsets are relative to the cluster's top-left
      // corner.
      return Cluster != null && Cluster.IsClickInSiteArea(mouseOffsetX, mouseOffsetY);
    }

  }
}
