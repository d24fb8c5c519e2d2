// The cafe files name the overlay and anchor classes through Miraren.UI.MetaUI; they live in Miraren.UI.
global using UIOverlay = Miraren.UI.UIOverlay;
global using UIOverlayController = Miraren.UI.UIOverlayController;
global using UIAnchor = Miraren.UI.UIAnchor;
