using System;
using System.Linq;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class DecorView
    {
        float tenFPSDelta;

        /// <summary>
        /// Ticks the view's comps (their alerts and icons) ten times a second.
        /// </summary>
        void Update()
        {
            tenFPSDelta += Time.deltaTime;
            if (tenFPSDelta < 0.1f)
            {
                return;
            }
            CoreGameView gameView = GetComponentInParent<CoreGameView>();
            foreach (DecorViewComp comp in comps.ToArray())
            {
                DecorViewCompControllerManager.OnUpdate10FPS(gameView.game, gameView, this, comp);
            }
            tenFPSDelta = 0f;
        }

        /// <summary>
        /// The view carries the comps its decor's prefab carries: those it lacks are added and initialized, those the decor
        /// has not are unloaded and go.
        /// </summary>
        public void SetComps(CoreGame game, CoreGameView gameView, Type[] compTypes)
        {
            foreach (DecorViewComp comp in comps.Where(c => !compTypes.Contains(c.GetType())).ToArray())
            {
                DecorViewCompControllerManager.OnUnload(game, gameView, this, comp);
                comps.Remove(comp);
                Destroy(comp);
            }
            foreach (Type compType in compTypes.Where(t => !comps.Exists(c => c.GetType() == t)))
            {
                DecorViewComp comp = (DecorViewComp)gameObject.AddComponent(compType);
                comp.decorSlotId = instanceId;
                comps.Add(comp);
                DecorViewCompControllerManager.OnInitialize(game, gameView, this, comp);
            }
        }

        /// <summary>
        /// A blank prefab has no parts: the part that takes the decor's taps is made here, a tap raising the decor's click
        /// where its slot has a click handler (the other decors' prefabs take no taps) and a decor is built in it (the taps
        /// are the built decor's: an empty slot takes none), and the decor's animator.
        /// </summary>
        public void AddParts()
        {
            anim = gameObject.AddComponent<Animator>();
            selectableObj = new GameObject("SelectableObj").AddComponent<SelectableObject>();
            selectableObj.gameObject.AddComponent<BoxCollider2D>();
            selectableObj.transform.SetParent(transform, false);
            if (EventsData.ViewEventDecorClickedAIHandler.IsHaveHandler(instanceId))
            {
                selectableObj.onClick.AddListener(() =>
                {
                    if ((TemplateObject as Model.DecorSlot)?.curDecorId != null)
                    {
                        GetComponentInParent<CoreGameView>().ViewEventDecorClicked?.Invoke(EventDataPool.instance.GetViewEventDecorClickedData(TemplateObject as Model.DecorSlot));
                    }
                });
            }
        }
    }
}
