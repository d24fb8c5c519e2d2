/*
 * Hides a decor edit rectangle by deactivating its whole game object, which also stops updates on
 * its components.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;


namespace Miraren.AdorableGarden.View {
  public static partial class UIHouseDecorEditRectExt {

    public static void Hide(UIHouseDecorEditRect editRect) {
      editRect.gameObject.SetActive(false);
    }

  }
}
