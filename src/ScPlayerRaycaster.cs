/*
 * Each frame, casts a 2D ray under the mouse pointer, or from the pointer along the player's
 * facing in linear mode, to find the ScInteractable there. It then routes the result to one of
 * three handlers: building on an interactable that accepts builds, the build preview that checks
 * map tiles, or general interaction with reach and spaceboard checks. SetBuildableMode turns the
 * build preview on and off, and subscribes rotation and layout switching to the player
 * controller's right-click listeners. The found and not-found handlers share lastInteractable,
 * resetting the previous highlight before tracking a new one. Tool methods place a guide box in
 * front of the player; RaycastRangeForTool fills a list that ProcessToolRange consumes and clears,
 * so the two run in that order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScPlayerRaycaster : MonoBehaviour
    {
    #region Variables
        /// <summary>
        /// Added to the player's y before the reach check, so vertical reach is measured from a
        /// point offset from the transform's pivot.
        /// </summary>
        [SerializeField] float verticalInteractOffset;
        [SerializeField] Material matHighlight;
        [SerializeField] Material matDefault;
        [SerializeField] ScInputHelpTextData buildHelpText;

        [SerializeField] SpriteRenderer hoverBox;
        [SerializeField] SpriteRenderer hoverBoxSupport;
        [SerializeField] Material boxSupportDefaultMat;
        [SerializeField] Material boxSupportRadMat;
        [SerializeField] ScHoverBoxGuide hoverBoxGuide;
        /// <summary>
        /// Both colors tint hoverBox and hoverBoxSupport together through SetHoverBoxColor.
        /// </summary>
        [SerializeField] Color hoverBoxDisabled;      
        [SerializeField] Color hoverBoxEnabled;

        [SerializeField] ScToolGuide toolGuideBox;
        /// <summary>
        /// Z angles applied to the tool guide box in SnapToolGuideBoxToGrid, one for each direction
        /// the player faces.
        /// </summary>
        [SerializeField] int toolGuideRotateDown = 0;
        [SerializeField] int toolGuideRotateLeft = 0;
        [SerializeField] int toolGuideRotateRight = 0;
        [SerializeField] int toolGuideRotateUp = 0;

        /// <summary>
        /// Reset at the start of every Raycast, so a miss or an off-screen pointer never leaves a
        /// stale collider here.
        /// </summary>
        RaycastHit2D hit;
        ScInteractable hitInteractable;

        /// <summary>
        /// World point used for the reach check and the disabled floating hover box; zero when the
        /// pointer is off screen or the linear ray misses, otherwise the mouse point or, in linear
        /// mode, the hit object's position.
        /// </summary>
        Vector3 worldPos = Vector3.zero;

        Transform thisTransform;
        float raycastInteractDist;

        /// <summary>
        /// False in linear mode, where the ray is already limited to one unit, so no extra reach
        /// check is needed.
        /// </summary>
        bool checkDistance;
        bool passDistanceCheck;
        bool passSpaceboardCheck;

        /// <summary>
        /// The interactable whose material and hover state were last changed; set to null when
        /// nothing is found or a build spot passes.
        /// </summary>
        ScInteractable lastInteractable;

        /// <summary>
        /// True only while a build is requested and the map allows building, whereas
        /// buildableSupportOn tracks the preview and subscriptions, so the preview can be on while
        /// this is false.
        /// </summary>
        bool buildableMode;
        bool buildableSupportOn;
        /// <summary>
        /// Building facing, separate from the player's facing; rotation adds to it as an int and
        /// wraps once the value passes 3.
        /// </summary>
        WalkDirection faceDirection = WalkDirection.Down;
        Vector3 buildableDimensions = Vector3.zero;
        BuildSurface buildingSurface;
        BuildLayer buildingLayer;
        bool useHoverBox;
        ScItemData building;
        int activeLayoutIndex;

        /// <summary>
        /// Cached and rebuilt in Update whenever the screen size changes.
        /// </summary>
        Rect screenRect;
        /// <summary>
        /// Bits mark the layers that mouse and player rays skip; every cast inverts it with
        /// ~layerMask.
        /// </summary>
        int layerMask;
        LayerMask toolRangedMask;
        LayerMask microbeLayerMask;

        ScPlayerController playerController;
        ScMapGenerator mapGenerator;
        /// <summary>
        /// Guards keep a handler from being added twice and let OnDisable remove only what was
        /// added.
        /// </summary>
        bool subscribeRightClickRotate;
        bool subscribeRightClickLayout;

        float maxRaycastDepth = 100f;
        /// <summary>
        /// Used only when there is no map generator, to shift a raw position by half a unit down
        /// and left.
        /// </summary>
        Vector3 noGridAdjustment = new Vector3(-0.5f, -0.5f, 0f);
        #endregion

        #region Interaction Event List
        /// <summary>
        /// One entry per guide position, including nulls for misses; RaycastRangeForTool appends
        /// and ProcessToolRange drains and replaces it.
        /// </summary>
        List<ScInteractable> toolRangeInteractableList = new List<ScInteractable>();
        #endregion

        #region Setup
        public bool IsBuildSupportOn()
            {
            return buildableSupportOn;
            }

        /// <summary>
        /// Removes the right-click handlers only if they were subscribed, so a disabled object
        /// leaves no callbacks on the player controller.
        /// </summary>
        private void OnDisable()
            {
            if (subscribeRightClickRotate == true)
                {
                playerController.RightClickListeners -= SwitchBuildingFaceDirection;
                subscribeRightClickRotate = false;
                }
            if (subscribeRightClickLayout == true)
                {
                playerController.RightClickListeners -= SwitchBuildingActiveAreaLayout;
                subscribeRightClickLayout = false;
                }
            }

        private void Awake()
            {
            thisTransform = transform;
            screenRect = new Rect(0f, 0f, Screen.width, Screen.height);

            // Includes the Water layer, so mouse rays pass through water while
            // RaycastAtPlayerFeetForMicrobes casts against water alone.
            layerMask = (1 << LayerMask.NameToLayer("Ignore Raycast")) |
                (1 << LayerMask.NameToLayer("Player_NR")) |
                (1 << LayerMask.NameToLayer("Floor_NR")) |
                (1 << LayerMask.NameToLayer("FloorCollider_NR")) |
                (1 << LayerMask.NameToLayer("Projectile_NR")) |
                (1 << LayerMask.NameToLayer("Lights_NR")) |
                (1 << LayerMask.NameToLayer("CollideNothing_NR")) |
                (1 << LayerMask.NameToLayer("ObjCollision_NR")) |
                (1 << LayerMask.NameToLayer("Wall_NR")) |
                (1 << LayerMask.NameToLayer("WallCollider_NR")) |
                (1 << LayerMask.NameToLayer("Enemies_NR")) |
                (1 << LayerMask.NameToLayer("EnemyCollider_NR")) |
                (1 << LayerMask.NameToLayer("CollideOnlyPlayer_NR")) |
                (1 << LayerMask.NameToLayer("Animals_NR")) |
                (1 << LayerMask.NameToLayer("AnimalsCollider_NR")) |
                (1 << LayerMask.NameToLayer("PlayerCollider_NR")) |
                (1 << LayerMask.NameToLayer("Walk_NR")) |
                (1 << LayerMask.NameToLayer("Camera_NR")) |
                (1 << LayerMask.NameToLayer("NPC_NR")) |
                (1 << LayerMask.NameToLayer("DynamicCollision_NR")) |
                (1 << LayerMask.NameToLayer("ProjectileEnemy_NR")) |
                (1 << LayerMask.NameToLayer("Water")) |
                (1 << LayerMask.NameToLayer("ObjCollisionTall_NR"));

            // These two are single-layer masks used as given, not inverted.
            microbeLayerMask = 1 << LayerMask.NameToLayer("Water");
            toolRangedMask = 1 << LayerMask.NameToLayer("ToolRange_R");

            }

        private void Start()
            {
            // Update and BuildingSupportOn use playerController, so they depend on this lookup
            // having run.
            playerController = ScGameManager.Instance.GetPlayerController();
            }
        #endregion

        #region Building Section
        /// <summary>
        /// Nothing changes while the pointer is outside the screen; the last highlight and hover
        /// box stay as they were.
        /// </summary>
        private void Update()
            {
            if (screenRect.width != Screen.width || screenRect.height != Screen.height)
                {
                screenRect = new Rect(0f, 0f, Screen.width, Screen.height);
                }

            if (screenRect.Contains(ScMouse.Instance.GetMousePosition()))
                {
                // Over UI or when the game manager asks to skip, holds are cancelled and
                // highlights cleared with playerMode false, so no floating box is shown and the
                // controller's NoInteractableItemFound is not called.
                if (EventSystem.current.IsPointerOverGameObject())
                    {
                    playerController.CancelAllHolds();
                    NoInteractableFound(Vector3.zero, false);
                    }
                else if (ScGameManager.Instance.SkipRaycast())
                    {
                    playerController.CancelAllHolds();
                    NoInteractableFound(Vector3.zero, false);
                    }
                else
                    {
                    Raycast();

                    // Priority order: an interactable that accepts builds wins over build mode,
                    // which wins over general interaction.
                    if (CanBuildOnInteractable() == true)
                        {
                        InteractableTableTop();
                        }
                    else if (buildableMode == true)
                        {
                        RaycastBuildableAreas();
                        }
                    else
                        {
                        InteractableGeneral();
                        }
                    }
                }
            }

        public void UpdateMapGenerator(ScMapGenerator mapGen)
            {
            mapGenerator = mapGen;

            // A null map turns build mode off but leaves the preview state as it is.
            if (mapGenerator == null)
                {
                buildableMode = false;
                }
            else
                {
                ScPlayerEquippedManager.Instance.EquipItem();
                }
            }

        public void AdjustAnyZDepths()
            {
            if (mapGenerator != null)
                {
                mapGenerator.UpdateZDepths();
                }
            }

        /// <summary>
        /// Sets the support sprite and chooses between the default and rad materials;
        /// BuildingSupportOff hides it again.
        /// </summary>
        public void ActivateHoverBoxSupport(Sprite supportSprite, bool useRadMaterial)
            {
            hoverBoxSupport.sprite = supportSprite;

            if (useRadMaterial == true)
                {
                hoverBoxSupport.material = boxSupportRadMat;
                }
            else
                {
                hoverBoxSupport.material = boxSupportDefaultMat;
                }

            hoverBoxSupport.gameObject.SetActive(true);
            }

        /// <summary>
        /// A requested build always turns the preview on, but buildableMode also needs a map that
        /// allows building; with no map, Update uses general interaction and the disabled floating
        /// hover box follows the pointer.
        /// </summary>
        public void SetBuildableMode(bool canBuild, ScItemData buildingItem)
            {
            if (canBuild == true)
                {
                building = buildingItem;
                BuildingSupportOn();

                if (mapGenerator != null && mapGenerator.CanBuildOnMap() == true)
                    {
                    buildableMode = true;
                    }
                else
                    {
                    buildableMode = false;
                    }
                }
            else
                {
                // Turns support off only if it is on, avoiding repeated UI and mouse-state
                // updates.
                if (buildableSupportOn == true)
                    {
                    BuildingSupportOff();
                    }
                buildableMode = false;
                }
            }

        /// <summary>
        /// Needs building set first; reads its surface and layer, sets the starting facing,
        /// refreshes the preview, subscribes both right-click handlers and sets the guide boxes.
        /// </summary>
        private void BuildingSupportOn()
            {
            buildingSurface = building.buildData.buildingSurface;
            buildingLayer = building.buildData.buildingLayer;

            SetBuildingFaceDirStart();
            UpdateBuildingDirection();

            // Both handlers are added whatever the building supports; each checks its own building
            // data before acting.
            if (subscribeRightClickRotate == false)
                {
                playerController.RightClickListeners += SwitchBuildingFaceDirection;
                subscribeRightClickRotate = true;
                }
            if (subscribeRightClickLayout == false)
                {
                playerController.RightClickListeners += SwitchBuildingActiveAreaLayout;
                subscribeRightClickLayout = true;
                }

            if (building.buildData.HasMultipleAreaLayouts() == true)
                {
                // The layout always restarts at the first entry when support is turned on.
                activeLayoutIndex = 0;
                UpdateActiveAreaLayout();
                }
            else
                {
                hoverBoxGuide.TurnOffGuideBoxes();
                }

            useHoverBox = true;
            ScUIManager.Instance.UpdateInputHelpTextPlacement(true);

            buildableSupportOn = true;
            ScMouse.Instance.SetVirtualMouseState(VirtualMouseState.Build);
            }

        private void BuildingSupportOff()
            {
            // Handlers are removed before building is cleared, since both read building when they
            // run.
            playerController.RightClickListeners -= SwitchBuildingFaceDirection;
            subscribeRightClickRotate = false;
            playerController.RightClickListeners -= SwitchBuildingActiveAreaLayout;
            subscribeRightClickLayout = false;

            building = null;

            hoverBoxGuide.TurnOffGuideBoxes();

            buildableDimensions = Vector3.zero;
            buildingSurface = BuildSurface.None;
            // Resets surface and layer to their neutral values so no old building's rules carry
            // over.
            buildingLayer = BuildLayer.Object3D;
            SetHoverBox(false);
            hoverBoxSupport.gameObject.SetActive(false);
            useHoverBox = false;

            ScUIManager.Instance.UpdateInputHelpTextPlacement(false);

            buildableSupportOn = false;
            ScMouse.Instance.SetVirtualMouseState(VirtualMouseState.FollowPlayer);
            }

        public void SetBuildingFaceDirStart()
            {
            // Flip-only buildings start facing Right, all others start facing Down.
            if (building.buildData.flipRotateOnly == true)
                {
                faceDirection = WalkDirection.Right;
                }
            else
                {
                faceDirection = WalkDirection.Down;
                }
            }

        /// <summary>
        /// Flip-only buildings step two values at a time and reset to Right past 3; others step one
        /// value and reset to Up past 3; buildings that can't rotate don't change.
        /// </summary>
        public void SwitchBuildingFaceDirection()
            {
            if (building.buildData.canRotate == true)
                {
                if (building.buildData.flipRotateOnly == true)
                    {
                    faceDirection += 2;
                    if ((int)faceDirection > 3)
                        {
                        faceDirection = WalkDirection.Right;
                        }
                    }
                else
                    {
                    faceDirection += 1;
                    if ((int)faceDirection > 3)
                        {
                        faceDirection = WalkDirection.Up;
                        }
                    }
                UpdateBuildingDirection();
                }
            }

        /// <summary>
        /// Dimensions and preview sprite both depend on the facing; facing Left mirrors the sprite
        /// horizontally.
        /// </summary>
        public void UpdateBuildingDirection()
            {
            buildableDimensions = building.buildData.GetBuildingDimensions(faceDirection);
            hoverBox.sprite = building.buildData.GetBuildingPreview(faceDirection);
            hoverBox.flipX = faceDirection == WalkDirection.Left;
            }

        /// <summary>
        /// Cycles with wraparound, e.g. with three layouts the index goes 0, 1, 2, then back to 0.
        /// </summary>
        public void SwitchBuildingActiveAreaLayout()
            {
            if (building.buildData.HasMultipleAreaLayouts() == true)
                {
                activeLayoutIndex += 1;
                if (activeLayoutIndex >= building.buildData.activeAreaLayouts.Length)
                    {
                    activeLayoutIndex = 0;
                    }

                UpdateActiveAreaLayout();
                }
            }

        private void UpdateActiveAreaLayout()
            {
            hoverBoxGuide.TurnOnGuideBoxes(building.buildData.GetBuildingActiveAreas(activeLayoutIndex));
            }

        private void Raycast()
            {
            hit = new RaycastHit2D();
            worldPos = Vector3.zero;

            if (screenRect.Contains(ScMouse.Instance.GetMousePosition()))
                {
                // Linear mode: the pointer's world point, nudged 0.2 forward when the player faces
                // straight up, is the origin of a one-unit ray cast back along the player's
                // direction, limited to colliders at depth 6 or less.
                if (ScMouse.Instance.UseLinearRaycast())
                    {
                    Vector2 playerDir = playerController.GetPlayerVectorDirection();

                    Vector2 mousePos = (Vector2)Camera.main.ScreenToWorldPoint(ScMouse.Instance.GetMousePosition());
                    if (playerDir.y == 1)
                        {
                        mousePos += playerDir * 0.2f;
                        }

                    Ray ray = new Ray(mousePos, playerDir);
                    hit = Physics2D.Raycast(ray.origin, -ray.direction, 1f, ~layerMask, Mathf.NegativeInfinity, 6);
                    Debug.DrawRay(mousePos, -ray.direction * 1f, Color.yellow);
                    checkDistance = false;

                    if (hit.collider != null)
                        {
                        worldPos = hit.transform.position;
                        }
                    }
                else
                    {
                    // Camera mode casts into the scene under the pointer and turns on the reach
                    // check, since the hit can be far from the player.
                    Ray ray = Camera.main.ScreenPointToRay(ScMouse.Instance.GetMousePosition());
                    hit = Physics2D.Raycast(ray.origin, ray.direction, maxRaycastDepth, ~layerMask);
                    worldPos = Camera.main.ScreenToWorldPoint(ScMouse.Instance.GetMousePosition());
                    checkDistance = true;
                    }
                }

            // Runs even when the pointer is off screen, so hitInteractable follows the cleared
            // hit.
            RaycastHitCheck();
            }

        private void RaycastHitCheck()
            {
            // hitInteractable is null both on a miss and when the hit object has no ScInteractable
            // component.
            if (hit.collider != null)
                {
                GameObject rayGo = hit.collider.gameObject;
                hitInteractable = rayGo.GetComponent<ScInteractable>();
                }
            else
                {
                hitInteractable = null;
                }
            }

        /// <summary>
        /// Reach is 2 for interactClose objects and 4 otherwise, checked on x and y separately, a
        /// square not a circle; e.g. player at (0,0), offset 0.5, hit at (1.5,3), reach 2: x gap
        /// 1.5 passes, y gap 2.5 fails.
        /// </summary>
        private void InteractableGeneral()
            {
            if (hitInteractable)
                {
                if (hitInteractable.interactClose == true)
                    {
                    raycastInteractDist = 2f;
                    }
                else
                    {
                    raycastInteractDist = 4f;
                    }

                if (checkDistance == true)
                    {
                    passDistanceCheck = Mathf.Abs(thisTransform.position.x - worldPos.x) < raycastInteractDist && Mathf.Abs((thisTransform.position.y + verticalInteractOffset) - worldPos.y) < raycastInteractDist;
                    }
                else
                    {
                    passDistanceCheck = true;
                    }

                // Passes unless the player is in Spaceboard mode and the interactable disallows
                // use on board.
                passSpaceboardCheck = playerController.GetPlayerMode() != PlayerMode.Spaceboard || hitInteractable.interactOnBoard;

                // Keeps the hover box visible only in build mode, so a failed build spot that
                // falls back here still shows its preview.
                SetHoverBox(buildableMode);

                if (passDistanceCheck == true && passSpaceboardCheck == true)
                    {
                    InteractableFoundPass(hitInteractable);
                    playerController.InteractableItemDetected(hit.collider.gameObject, hitInteractable);
                    }
                else
                    {
                    // A failed object still becomes lastInteractable, so it is reset once the
                    // pointer moves to something else.
                    InteractableFoundFail(hitInteractable);
                    playerController.NoInteractableItemFound();
                    }
                }
            else
                {
                // A miss goes through player-mode handling, which may show the disabled floating
                // box.
                NoInteractableFound(worldPos, true);
                }
            }

        public bool CanBuildOnInteractable()
            {
            if (hitInteractable != null && hitInteractable.buildOnInteractable == true)
                {
                return true;
                }
            else
                {
                return false;
                }
            }

        /// <summary>
        /// Only reached when CanBuildOnInteractable is true, so hitInteractable is set; there is no
        /// reach or spaceboard check and the hover box is hidden.
        /// </summary>
        private void InteractableTableTop()
            {
            if (hitInteractable)
                {
                SetHoverBox(false);
                InteractableFoundPass(hitInteractable);
                playerController.InteractableItemDetected(hit.collider.gameObject, hitInteractable);
                }
            }

        /// <summary>
        /// The preview snaps to the tile under the pointer and shifts right by half the building
        /// width, e.g. width 3 moves it 1.5 units.
        /// </summary>
        private void RaycastBuildableAreas()
            {
            if (screenRect.Contains(ScMouse.Instance.GetMousePosition()))
                {
                SetHoverBox(true);

                Vector3 targetPoint = Camera.main.ScreenToWorldPoint(ScMouse.Instance.GetMousePosition());

                if (mapGenerator != null)
                    {
                    Vector3 xyPosition = mapGenerator.GetTilePosition(targetPoint);

                    float buildAdjustment = buildableDimensions.x / 2;
                    hoverBox.transform.position = new Vector3(xyPosition.x + buildAdjustment, xyPosition.y + 0f, 0f);

                    // A valid spot reports tile, building, facing and layout to the player
                    // controller; an invalid one tints the preview disabled and falls back to
                    // general interaction so nearby objects can still be used.
                    if (mapGenerator.AreTilesEditableByPosition(targetPoint, buildableDimensions, buildingSurface, buildingLayer) == true)
                        {
                        BuildPass();

                        SetHoverBoxColor(true);

                        playerController.BuildableItemDetected(xyPosition, mapGenerator, building, faceDirection, activeLayoutIndex);
                        }
                    else
                        {
                        SetHoverBoxColor(false);

                        InteractableGeneral();
                        }
                    }
                else
                    {
                    InteractableGeneral();
                    }
                }
            }

		/// <summary>
		/// Shows the object's cursor as enabled and its help text, clears the previous object if
		/// different, then highlights this one.
		/// </summary>
		private void InteractableFoundPass(ScInteractable activeInter)
            {
            ScMouse.Instance.UpdateMouseCursor(activeInter.cursorIcon, true);
            ScUIManager.Instance.UpdateInputHelpText(activeInter.GetHelpText(), buildableSupportOn);

            if (lastInteractable != null && lastInteractable != activeInter)
                {
                lastInteractable.SetMaterial(matDefault);
                lastInteractable.InteractableHover(false);
                }

            activeInter.SetMaterial(matHighlight);
            activeInter.InteractableHover(true);

            lastInteractable = activeInter;
            }

        /// <summary>
        /// Shows the object's cursor as disabled and clears the help text; this object's own
        /// material is not changed here.
        /// </summary>
        private void InteractableFoundFail(ScInteractable activeInter)
            {
            ScMouse.Instance.UpdateMouseCursor(activeInter.cursorIcon, false);
            ScUIManager.Instance.UpdateInputHelpText("", buildableSupportOn);

            if (lastInteractable != null && lastInteractable != activeInter)
                {
                lastInteractable.SetMaterial(matDefault);
                lastInteractable.InteractableHover(false);
                }

            lastInteractable = activeInter;
            }

        /// <summary>
        /// The worldPos parameter hides the field; playerMode is true only from
        /// InteractableGeneral, and false from the UI and skip paths in Update.
        /// </summary>
        private void NoInteractableFound(Vector3 worldPos, bool playerMode)
            {
            ScMouse.Instance.UpdateMouseCursor(CursorIcons.Arrow, true);
            ScUIManager.Instance.UpdateInputHelpText("", buildableSupportOn);

            if (lastInteractable != null)
                {
                lastInteractable.SetMaterial(matDefault);
                lastInteractable.InteractableHover(false);
                }

            lastInteractable = null;

            if (playerMode == true)
                {
                NoInteractablePlayerMode(worldPos);
                }
            }

        private void NoInteractablePlayerMode(Vector3 worldPos)
            {
            // The preview is on but building is not allowed here, so a disabled box follows the
            // pointer instead.
            if (useHoverBox == true && buildableMode == false)
                {
                DisplayDisabledFloatingHoverBox(worldPos);
                }
            playerController.NoInteractableItemFound();
            }

        /// <summary>
        /// Shows the hand cursor and build help text and clears any highlight, since the pointer is
        /// over a valid build spot, not an object.
        /// </summary>
        private void BuildPass()
            {
            ScMouse.Instance.UpdateMouseCursor(CursorIcons.Hand, true);
            ScUIManager.Instance.UpdateInputHelpText(buildHelpText.GetInputGuideString(), true);

            if (lastInteractable != null)
                {
                lastInteractable.SetMaterial(matDefault);
                lastInteractable.InteractableHover(false);
                }

            lastInteractable = null;
            }

        /// <summary>
        /// Moves the hover box to the given point shifted 10 units along z, tints it disabled and
        /// shows it.
        /// </summary>
        public void DisplayDisabledFloatingHoverBox(Vector3 worldPos)
            {
            Vector3 camPos = worldPos + new Vector3(0f, 0f, 10f);
            hoverBox.transform.position = camPos;
            SetHoverBoxColor(false);
            SetHoverBox(true);
            }

        private void SetHoverBox(bool enabled)
            {
            // Calls SetActive only when the state changes, since Update can reach this every
            // frame.
            if (hoverBox.gameObject.activeSelf != enabled)
                {
                hoverBox.gameObject.SetActive(enabled);
                }
            }

        public void SetHoverBoxColor(bool enabled)
            {
            if (enabled == true)
                {
                hoverBox.color = hoverBoxEnabled;
                hoverBoxSupport.color = hoverBoxEnabled;
                }
            else
                {
                hoverBox.color = hoverBoxDisabled;
                hoverBoxSupport.color = hoverBoxDisabled;
                }
            }
        #endregion

        #region Tool Guide Section
        /// <summary>
        /// Snaps the guide box to the tile in front of the player; range floats are truncated to
        /// whole tile counts.
        /// </summary>
        public void PreviewToolGuideRange(Vector2 toolRange)
            {
            Vector3 rayPos = GetRayPosInFrontOfPlayer();
            SnapToolGuideBoxToGrid(rayPos);

            int width = (int)toolRange.x;
            int height = (int)toolRange.y;

            toolGuideBox.gameObject.SetActive(true);
            toolGuideBox.TurnOnGuideRange(width, height);
            }

        public void PreviewToolGuideSingle(ScInteractable interactableLocation, Tools toolVFX, int waterCounter)
            {
            // Snaps to the given interactable's position when there is one, otherwise to the tile
            // in front of the player.
            if (interactableLocation != null)
                {
                SnapToolGuideBoxToGrid(interactableLocation.transform.position);
                }
            else
                {
                Vector3 rayPos = GetRayPosInFrontOfPlayer();
                SnapToolGuideBoxToGrid(rayPos);
                }

            toolGuideBox.gameObject.SetActive(true);
            toolGuideBox.TurnOnGuideSingle();
            toolGuideBox.TurnOffGuideSingle(toolVFX, waterCounter);
            }

        /// <summary>
        /// With a map the point snaps to its tile; without one it shifts by (-0.5,-0.5); then a
        /// facing offset is added, e.g. no map, facing Down, (3,2) becomes (2.5,1.5), then (3,2.5).
        /// </summary>
        private void SnapToolGuideBoxToGrid(Vector3 startingPos)
            {
            Vector3 snappedPosition = startingPos;
            if (mapGenerator != null)
                {
                snappedPosition = mapGenerator.GetTilePosition(startingPos);
                }
            else
                {
                snappedPosition += noGridAdjustment;
                }

            float guidePosX = 0f;
            float guidePosY = 0f;
            int zRotate = 0;

            // Uses the player's own facing, not the building facing in faceDirection.
            WalkDirection walkDirection = playerController.GetPlayerFacingDirection();
            switch (walkDirection)
                {
                case WalkDirection.Down:
                    guidePosX = 0.5f;
                    guidePosY = 1f;
                    zRotate = toolGuideRotateDown;
                    break;
                case WalkDirection.Left:
                    guidePosX = 1f;
                    guidePosY = 0.5f;
                    zRotate = toolGuideRotateLeft;
                    break;
                case WalkDirection.Right:
                    guidePosY = 0.5f;
                    zRotate = toolGuideRotateRight;
                    break;
                case WalkDirection.Up:
                    guidePosX = 0.5f;
                    zRotate = toolGuideRotateUp;
                    break;
                }

            snappedPosition.x += guidePosX;
            snappedPosition.y += guidePosY;
            toolGuideBox.transform.position = snappedPosition;

            // Keeps this object's x and y angles and replaces only z with the angle for the
            // facing.
            Vector3 newRotation = transform.eulerAngles;
            newRotation.z = zRotate;
            toolGuideBox.transform.eulerAngles = newRotation;
            }

        public void DisableToolRangePreview(Tools toolVFX, int waterCounter)
            {
            toolGuideBox.TurnOffGuideRange(toolVFX, waterCounter);
            }

        /// <summary>
        /// One unit from this transform in the player's facing direction; any other facing returns
        /// the position unchanged.
        /// </summary>
        public Vector3 GetRayPosInFrontOfPlayer()
            {
            WalkDirection walkDirection = playerController.GetPlayerFacingDirection();
            Vector3 playerPos = transform.position;
            switch (walkDirection)
                {
                case WalkDirection.Down:
                    playerPos.y -= 1;
                    break;
                case WalkDirection.Up:
                    playerPos.y += 1;
                    break;
                case WalkDirection.Left:
                    playerPos.x -= 1;
                    break;
                case WalkDirection.Right:
                    playerPos.x += 1;
                    break;
                }
            return playerPos;
            }

        Vector3 GetRayPosInFrontOfPlayerRanged(Vector2 rangeOfTool)
            {
            Vector3 rayPos = GetRayPosInFrontOfPlayer();
            WalkDirection walkDirection = playerController.GetPlayerFacingDirection();

            // Perpendicular shift that centers a range on the player, e.g. y=3 gives floor(1.0)=1,
            // y=4 gives floor(1.5)=1, y=1 gives 0.
            float centerToolGuide = Mathf.Floor((rangeOfTool.y / 2) - .5f);

            switch (walkDirection)
                {
                case WalkDirection.Down:
                    rayPos.x -= centerToolGuide;
                    break;
                case WalkDirection.Left:
                    rayPos.y -= centerToolGuide;
                    break;
                case WalkDirection.Right:
                    rayPos.y -= centerToolGuide;
                    break;
                case WalkDirection.Up:
                    rayPos.x -= centerToolGuide;
                    break;
                }
            return rayPos;
            }

        /// <summary>
        /// Turns a world point into a camera ray so it hits the same colliders as a mouse ray;
        /// returns null when the pointer is off screen.
        /// </summary>
        public ScInteractable RaycastInFrontOfPlayer()
            {
            if (screenRect.Contains(ScMouse.Instance.GetMousePosition()))
                {
                Vector3 playerPos = GetRayPosInFrontOfPlayer();

                Vector3 toolPos = Camera.main.WorldToScreenPoint(playerPos);
                Ray newRay = Camera.main.ScreenPointToRay(toolPos);
                // This local hit hides the field, so the frame's mouse result is untouched.
                RaycastHit2D hit = Physics2D.Raycast(newRay.origin, newRay.direction, maxRaycastDepth, ~layerMask);

                if (hit.collider)
                    {
                    return hit.collider.GetComponent<ScInteractable>();
                    }
                }
            return null;
            }

        /// <summary>
        /// Casts at each active guide position against the tool-range layer; results line up with
        /// the guide positions, with null for each miss.
        /// </summary>
        public List<ScInteractable> RaycastRangeForTool(Vector2 range, bool useWater)
            {
            List<Vector3> rangePositions = toolGuideBox.GetActiveGuidePositions();
            for (int i = 0; i < rangePositions.Count; i++)
                {
                Vector3 toolPos = Camera.main.WorldToScreenPoint(rangePositions[i]);

                Ray newRay = Camera.main.ScreenPointToRay(toolPos);
                RaycastHit2D hit = Physics2D.Raycast(newRay.origin, newRay.direction, maxRaycastDepth, toolRangedMask);

                ScInteractable interactable = null;
                if (hit.collider)
                    {
                    interactable = hit.collider.GetComponent<ScInteractable>();
                    }
                toolRangeInteractableList.Add(interactable);
                }
            return toolRangeInteractableList;
            }

        /// <summary>
        /// Passes each entry, nulls included, to the equipped manager, then starts a fresh list so
        /// the next range cast begins empty.
        /// </summary>
        public void ProcessToolRange(bool useWater)
            {
            for (int i = 0; i < toolRangeInteractableList.Count; i++)
                {
                ScPlayerEquippedManager.Instance.UseToolOnInteractable(toolRangeInteractableList[i], useWater);
                }
            toolRangeInteractableList = new List<ScInteractable>();
            }

        /// <summary>
        /// Same as RaycastInFrontOfPlayer but cast at the player's own position.
        /// </summary>
        public ScInteractable RaycastAtPlayerFeet()
            {
            if (screenRect.Contains(ScMouse.Instance.GetMousePosition()))
                {
                Vector3 toolPos = Camera.main.WorldToScreenPoint(transform.position);

                Ray newRay = Camera.main.ScreenPointToRay(toolPos);

                RaycastHit2D hit = Physics2D.Raycast(newRay.origin, newRay.direction, maxRaycastDepth, ~layerMask);

                if (hit.collider)
                    {
                    return hit.collider.gameObject.GetComponent<ScInteractable>();
                    }
                }
            return null;
            }

        /// <summary>
        /// Returns every water-layer hit at the player's position, adding null for hits without
        /// ScInteractable; returns null, not an empty list, when the pointer is off screen.
        /// </summary>
        public List<ScInteractable> RaycastAtPlayerFeetForMicrobes()
            {
            if (screenRect.Contains(ScMouse.Instance.GetMousePosition()))
                {
                Vector3 toolPos = Camera.main.WorldToScreenPoint(transform.position);

                Ray newRay = Camera.main.ScreenPointToRay(toolPos);

                RaycastHit2D[] hits = Physics2D.RaycastAll(newRay.origin, newRay.direction, maxRaycastDepth, microbeLayerMask);

                List<ScInteractable> interactables = new List<ScInteractable>();
                for (int i = 0; i < hits.Length; i++)
                    {
                    if (hits[i].collider)
                        {
                        ScInteractable interactable = hits[i].collider.gameObject.GetComponent<ScInteractable>();
                        interactables.Add(interactable);
                        }
                    }
                return interactables;
                }
            return null;
            }
        #endregion
    }
