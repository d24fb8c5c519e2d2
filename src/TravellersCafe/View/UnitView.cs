using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using Pathfinding;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Shows one unit where the model puts it, facing the way it walks, with its view components (icons, effects).
    /// </summary>
    public partial class UnitView : CafeObjectView
    {
        public Unit unit { get; private set; }
        public List<UnitViewComp> comps = new List<UnitViewComp>();
        public UnitSprite UnitSprite { get; private set; }
        /// <summary>
        /// True when the unit faces left.
        /// </summary>
        public bool isFacingLeft;
        RoomView roomView;

        public void Init(RoomView roomView, Unit unit)
        {
            this.roomView = roomView;
            this.unit = unit;
            instanceId = unit.GetInstanceId();
            gameObject.AddComponent<Seeker>();
            UnitSprite = new GameObject("UnitSprite").AddComponent<UnitSprite>();
            UnitSprite.transform.SetParent(transform, false);
            UnitSprite.spriteRenderer = UnitSprite.gameObject.AddComponent<SpriteRenderer>();
            // The sprite's colliders (a blank prefab has none): the unlock effects are sized by the circle's radius (a pet's,
            // a fairy's) or the box's width (a staff's new skin).
            UnitSprite.gameObject.AddComponent<CircleCollider2D>();
            UnitSprite.gameObject.AddComponent<BoxCollider2D>();
            transform.position = roomView.RoomToWorldPosition(unit.pos);
            // A tap on the unit (its prefab's selectable) tells the AI, which lets a unit waiting for one go on.
            GetSelectButton().onClick.AddListener(() => GetComponentInParent<CoreGameView>().ViewEventUnitClicked?.Invoke(EventDataPool.instance.GetViewEventUnitClickedData(unit)));
        }

        /// <summary>
        /// Moves to a room position, turning towards where it goes.
        /// </summary>
        public void MoveTo(Vector2 roomPos)
        {
            Vector2 worldPos = roomView.RoomToWorldPosition(roomPos);
            if (Mathf.Abs(worldPos.x - transform.position.x) > 0.0001f)
            {
                isFacingLeft = worldPos.x < transform.position.x;
            }
            transform.position = worldPos;
        }

        /// <summary>
        /// Turns to face the placement (away from it with isOpposite).
        /// </summary>
        public void HandleStopAtPlacement(CoreGameView gameView, PlacementPoint placement, bool isOpposite)
        {
            if (placement == null)
            {
                return;
            }
            bool left = placement.GetPositionInWorldSpace().x < transform.position.x;
            isFacingLeft = isOpposite ? !left : left;
        }

        public T GetUnitViewComp<T>() where T : UnitViewComp
        {
            return comps.Find(c => c is T) as T;
        }

        bool isCanClick;

        /// <summary>
        /// Whether a tap on the unit counts (a unit waiting for a tap turns it on).
        /// </summary>
        public void SetIsCanClick(bool canClick)
        {
            isCanClick = canClick;
        }

        public bool GetIsCanClick()
        {
            return isCanClick;
        }

        public UnitViewComp CreateOrGetUnitViewComp(CoreGame game, CoreGameView gameView, Type compType)
        {
            UnitViewComp comp = comps.Find(c => c.GetType() == compType);
            if (comp == null)
            {
                comp = (UnitViewComp)gameObject.AddComponent(compType);
                comp.Unit = unit;
                comps.Add(comp);
                UnitViewCompManager.OnInitialize(game, gameView, this, comp);
            }
            return comp;
        }

        Coroutine fadeRoutine;

        /// <summary>
        /// Fades the unit's sprite to alpha over sec seconds (at once when sec is 0).
        /// </summary>
        public void Fade(float alpha, float sec = 0f)
        {
            if (fadeRoutine != null)
            {
                StopCoroutine(fadeRoutine);
                fadeRoutine = null;
            }
            if (sec <= 0f)
            {
                SetAlpha(alpha);
                return;
            }
            fadeRoutine = StartCoroutine(FadeRoutine(alpha, sec));
        }

        public bool IsFadeDone()
        {
            return fadeRoutine == null;
        }

        public float GetAlpha()
        {
            return UnitSprite.spriteRenderer.color.a;
        }

        System.Collections.IEnumerator FadeRoutine(float alpha, float sec)
        {
            float from = GetAlpha();
            for (float t = 0f; t < sec; t += Time.deltaTime)
            {
                SetAlpha(Mathf.Lerp(from, alpha, t / sec));
                yield return null;
            }
            SetAlpha(alpha);
            fadeRoutine = null;
        }

        void SetAlpha(float alpha)
        {
            Color color = UnitSprite.spriteRenderer.color;
            color.a = alpha;
            UnitSprite.spriteRenderer.color = color;
        }
    }
}
