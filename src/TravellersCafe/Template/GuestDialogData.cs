/*
 * Base type for per-guest dialog data: each subclass returns its unlock dialog and may add a
 * coroutine to run afterwards. The static lookup finds a guest's subclass by naming convention
 * through reflection and returns null whenever no usable subclass exists.
 */
using System.Collections;
using Miraren.TravellersCafe.View.Tutorial;

namespace Miraren.TravellersCafe.Template
{
  public abstract class GuestDialogData
  {
    public abstract DialogSequence GetUnlockDialogSequence();

    /// <summary>
    /// The default coroutine ends at once, so guests with no extra step add nothing after the
    /// dialog.
    /// </summary>
    public virtual IEnumerator GetCustomSequenceAfterUnlockDialog()
    {
      yield break;
    }

    public static GuestDialogData GetDataByGuestId(string guestTemplateId)
    {
      if (guestTemplateId == null)
        return null;

      // Example: "SharkGuestUnitData" becomes
      // "Miraren.TravellersCafe.Template.SharkGuestDialogData". Every occurrence of the suffix is
      // removed, not only a trailing one.
      var dialogDataType = $"{nameof(Miraren)}.{nameof(TravellersCafe)}.{nameof(Template)}.{guestTemplateId.Replace("GuestUnitData", "")}GuestDialogData";
              
      var dataType = System.Type.GetType(dialogDataType);
      if (dataType == null)
        return null;
              
      GuestDialogData template = null;
      try
      {
        // Any exception, for example from a matching type that has no public parameterless
        // constructor, ends as null, and so does a type that does not derive from GuestDialogData.
        template = System.Activator.CreateInstance(dataType) as GuestDialogData;
      }
      catch
      {
        template = null;
      }
      return template;
    }
  }
}
