/*
 * Manages at most one child GameObject under a decor comp's locChild, for subclasses that decide
 * when it should exist. InstantiateChild returns any existing child; otherwise it instantiates a
 * prefab, parents it and runs InitializeChild. InitializeChild registers the child's 2D colliders
 * with the decor's special drop collider and forwards the child's click, press and release events
 * to the decor's own SelectableObject, then calls the OnChildInitialized hook. RemoveChild undoes
 * those links and then returns the child to its pool or destroys it. OnUnload calls it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
	//==================================================
	public class DecorViewCompChildObjectController : DecorViewCompController
	{
		public override void OnUnload(Core.CoreGame game, CoreGameView gameView, DecorView decorView, DecorViewComp comp)
		{
			base.OnUnload(game, gameView, decorView, comp);
			RemoveChild(game, gameView, comp as DecorViewCompChildObject);
		}

		protected GameObject InstantiateChild(Core.CoreGame game, CoreGameView gameView, DecorViewCompChildObject comp, SkyAssetPrefab childPrefab = null)
		{
			// Because an existing child is returned as is, a different prefab takes effect only
			// after RemoveChild has cleared childInstance.
			if (comp.childInstance != null)
			{
				return comp.childInstance;
			}

			// An explicit childPrefab argument wins over the comp's default; with neither, nothing
			// is created and null is returned.
			SkyAssetPrefab usePrefab = childPrefab ?? comp.childPrefab;
			if (usePrefab == null)
			{
				return null;
			}

			comp.childInstance = usePrefab.Instantiate();
			if (comp.childInstance == null)
			{
				return null;
			}

			comp.childInstance.transform.SetParent(comp.locChild, false);
			InitializeChild(game, gameView, comp);

			return comp.childInstance;
		}

		protected void RemoveChild(Core.CoreGame game, CoreGameView gameView, DecorViewCompChildObject comp)
		{
			if (comp?.childInstance != null)
			{
				// Mirrors InitializeChild: the drop collider is told to clear unused colliders,
				// and the forwarded listeners are removed before the object goes away.
				if (comp.DecorView.specialDropColl != null)
				{
					comp.DecorView.specialDropColl.ClearUnusedColliders();
				}

				SelectableObject selectableThisParent = comp.DecorView.selectableObj;
				if (selectableThisParent != null)
				{
					DecorViewChild childDecorView = comp.childInstance.GetComponent<DecorViewChild>();
					if (childDecorView?.selectableObj != null)
					{
						childDecorView.selectableObj.onClick.RemoveListener(selectableThisParent.onClick.Invoke);
						childDecorView.selectableObj.onPress.RemoveListener(selectableThisParent.onPress.Invoke);
						childDecorView.selectableObj.onRelease.RemoveListener(selectableThisParent.onRelease.Invoke);
					}
				}


				// Pooled children go back to their pool through Release instead of being
				// destroyed; either way childInstance is cleared so a later InstantiateChild
				// creates a new one.
				GameObjectPoolChild poolChild = comp.childInstance.GetComponent<GameObjectPoolChild>();
				if (poolChild != null)
				{
					poolChild.Release();
				}
				else
				{
					UnityEngine.Object.Destroy(comp.childInstance);
				}
                comp.childInstance = null;
			}
		}

		protected virtual void OnChildInitialized(Core.CoreGame game, CoreGameView gameView, DecorViewCompChildObject comp)
		{
		}

		private void InitializeChild(Core.CoreGame game, CoreGameView gameView, DecorViewCompChildObject comp)
		{
			if (comp?.childInstance != null)
			{
				if (comp.DecorView.specialDropColl != null)
				{
					List<Collider2D> test = new List<Collider2D>();
					// Collects the Collider2D components under the child's object and registers
					// them with specialDropColl.
					comp.childInstance.GetComponentsInChildren<Collider2D>(test);
					comp.DecorView.specialDropColl.AddColliders(test);
				}

				SelectableObject selectableThisParent = comp.DecorView.selectableObj;
				if (selectableThisParent != null)
				{
					DecorViewChild childDecorView = comp.childInstance.GetComponent<DecorViewChild>();
					if (childDecorView?.selectableObj != null)
					{
						// Each listener is removed before it is added, so repeated initialization
						// never forwards one child event to the parent twice.
						childDecorView.selectableObj.onClick.RemoveListener(selectableThisParent.onClick.Invoke);
						childDecorView.selectableObj.onClick.AddListener(selectableThisParent.onClick.Invoke);

						childDecorView.selectableObj.onPress.RemoveListener(selectableThisParent.onPress.Invoke);
						childDecorView.selectableObj.onPress.AddListener(selectableThisParent.onPress.Invoke);

						childDecorView.selectableObj.onRelease.RemoveListener(selectableThisParent.onRelease.Invoke);
						childDecorView.selectableObj.onRelease.AddListener(selectableThisParent.onRelease.Invoke);
					}
				}

				comp.childInstance.transform.position = comp.locChild.position;
			}
			OnChildInitialized(game, gameView, comp);
		}
	}
}
