// The overlay, anchor and chest classes live in Miraren.UI.MetaUI; files of other namespaces name them by their simple name.
global using UIOverlay = Miraren.UI.MetaUI.UIOverlay;
global using UIOverlayController = Miraren.UI.MetaUI.UIOverlayController;
global using UIAnchor = Miraren.UI.MetaUI.UIAnchor;
global using UIChest = Miraren.UI.MetaUI.UIChest;
