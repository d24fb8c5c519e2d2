using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
  public static partial class UIHouseDecorEditRectExt {

    /// <summary>
    /// Shows the edit rect on the decor being edited in the house of houseType and remembers which
    /// decor it frames. When the house view or the decor is not shown, the rect is hidden.
    /// </summary>
    public static void Display(HouseGame game, HouseGameView gameView, UIHouseDecorEditRect editRect, HouseType houseType, long instanceId) {
      editRect.HouseType = houseType;
      editRect.InstanceId = instanceId;
      HouseView houseView = gameView.HandleGetHouseView(houseType);
      IHouseObjectView objView = houseView == null ? null : HouseViewExt.GetHouseObjectView(houseView, instanceId);
      if (objView == null) {
        SkyDebug.LogWarning($"[UIHouseDecorEditRectExt].Display no decor {instanceId} shown in {houseType}");
        Hide(editRect);
        return;
      }
      editRect.transform.position = objView.transform.position;
      editRect.gameObject.SetActive(true);
    }

  }
}
