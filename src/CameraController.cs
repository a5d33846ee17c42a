/*
 * Moves a camera to follow one player inside per-room limits, and carries a parallax background, a
 * screen shake and off-screen indicators along with it. InitCamera must run before
 * SetPlayerManager, because building the background parents it to cameraComponent. The X and Y
 * limits come from InitCurrentLimits, SetCurrentYLimits and SetCurrentXLimits.
 * PlaceCameraOnCharacter is the per-frame step: on each axis it either finishes a transition into
 * new limits or runs the follow logic in GlobalLerpX/GlobalLerpY, then shifts the background by
 * the camera's movement. A shake starts with EnableShake and is driven by calling UpdateShake
 * until it returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
	/// <summary>
	/// Extra margin past the room's X limits, in world units: 3 in one-player mode, 1 in two-player
	/// and tutorial modes.
	/// </summary>
	private const float ONE_PLAYER_LIMITX_ADDER = 3.0f;
	private const float TWO_PLAYER_LIMITX_ADDER = 1.0f;
	
	/// <summary>
	/// Divisor of the camera width that sets how far the X clamp corners sit inside the margins: 2
	/// insets by half a view width, so the view edge meets the margin; 4 insets by a quarter.
	/// </summary>
	private const float ONE_PLAYER_DIVID_WIDTH_CAM = 2.0f;
	private const float TWO_PLAYER_DIVID_WIDTH_CAM = 4.0f;

	/// <summary>
	/// Speed multiplier for the X follow lerp, set to 1 whenever a follow starts.
	/// </summary>
	private float currentAdderX = 1.0f;
	/// <summary>
	/// Inset from the CameraManager top and bottom corners when the Y range is built.
	/// </summary>
	private float GLOBAL_Y_ADDER = 5.0f;
	/// <summary>
	/// Grows by 0.01 each frame of a Y catch-up, so the catch-up speeds up the longer it runs.
	/// </summary>
	private float currentAdderY = 1.0f;

	private PlayerManager playerManager;
	private ParallaxManager parallaxManager;

	/// <summary>
	/// Player position at the end of the last processed frame, compared with the current position
	/// to get a direction while the player rides a platform.
	/// </summary>
	private Vector2 previousPlayerPositionProcessed; 

	/// <summary>
	/// Clamp range for the camera centre: Y comes from the Y limit methods, X from
	/// SetCurrentXLimits.
	/// </summary>
	private Vector2 currentBottomLeftCorner = Vector3.zero;
	private Vector3 currentTopRightCorner = Vector3.zero;

	private Camera cameraComponent;

	/// <summary>
	/// 0 while no X follow is set up; otherwise the opposite sign of the player's X direction when
	/// the follow started (moving right gives -1).
	/// </summary>
	private int currentDirForceToOpposite = 0;
	/// <summary>
	/// How far the player must get, after turning back, before the X follow flips to the other
	/// side.
	/// </summary>
	private float currentDistanceReachToForce = 1.0f;
	/// <summary>
	/// Accumulated lerp factor of the X follow; 0 means the camera snaps to its target instead of
	/// easing.
	/// </summary>
	private float currentFloatAdded = 0;
	/// <summary>
	/// True while the camera holds posToReach, one unit past the point where the player briefly
	/// turned back.
	/// </summary>
	private bool isGoToOppositeForce = false;
	private float posToReach;

	/// <summary>
	/// Accumulated lerp factor of the Y catch-up; 0 means no catch-up is running.
	/// </summary>
	private float currentFloatAddedY = 0;

	/// <summary>
	/// While true, camera Y equals player Y; it is released on the first frame the player has no
	/// vertical direction.
	/// </summary>
	private bool isYLocked = false;

	/// <summary>
	/// Start, target, progress and per-call step of the Y transition into a raised bottom limit.
	/// </summary>
	private Vector3 limitStartPosCameraY = Vector3.zero; 
	private Vector3 limitToReachPosPlayerY = Vector3.zero;
	private bool canLerpY = false;
	private float currentLerpY = 0;
	private float tresholdLerpLimitY = 0.02f;
	private bool isLerpLimitsY = false; 


	/// <summary>
	/// Same transition state for X, used when new X limits leave the camera outside them.
	/// </summary>
	private Vector3 limitStartPosCameraX = Vector3.zero; 
	private Vector3 limitToReachPosPlayerX = Vector3.zero;
	private float currentAddXLimits = ONE_PLAYER_LIMITX_ADDER;
	private float currentDividAddXLimits = ONE_PLAYER_DIVID_WIDTH_CAM;

	private bool canLerpX = false;
	private bool isLerpLimitsX = false; 
	private float currentLerpX = 0;
	private float tresholdLerpLimitX = 0.02f;

	//SHAKE
	private bool canContinue = false;
	private bool isEndShake = false;

	private float currentLerpShake = 0;
	private Vector3 originShakeLerp = Vector3.zero;
	private Vector3 targetShake = Vector3.zero;
	/// <summary>
	/// Shake amplitude in world units along X.
	/// </summary>
	private float distanceToShake = 0.1f; 

	/// <summary>
	/// Camera centre and indicated object positions from the last indicator pass, kept in fields so
	/// the gizmos can draw them.
	/// </summary>
	private Vector3 currentCenterTestPos = Vector3.zero;
	private Vector3 currentTestGoTestPos = Vector3.zero;
	private Vector3 directionBetween = Vector3.zero;

	/// <summary>
	/// The player's current position seeds the previous position, so the first direction check does
	/// not compare against a stale value.
	/// </summary>
	public void SetPlayerManager( PlayerManager playerManager, GameObject prefabBackground )
	{
		this.playerManager = playerManager;
		this.previousPlayerPositionProcessed = this.playerManager.transform.position;

		this.PlaceCameraOnCharacter();

		this.SetNewBackGround( prefabBackground );
	}

	public Camera GetCameraComponent()
	{
		return this.cameraComponent;
	}

	public void InitCamera()
	{
		// INIT CAMERA
		this.cameraComponent = this.GetComponent<Camera>();
	}


	/// <summary>
	/// Replaces any existing background with a new instance under the camera, at local z 100 and
	/// unit scale, so it follows the camera and sits in front of it along its forward axis; a null
	/// prefab only logs an error and leaves the old background in place.
	/// </summary>
	private void SetNewBackGround( GameObject prefabBackground )
	{
		if( prefabBackground != null )
		{
			if( this.parallaxManager != null )
			{
				GameObject oldSky = this.parallaxManager.gameObject;
				
				Destroy( this.parallaxManager );
				Destroy( oldSky );
			}


			// INIT BACKGROUND
			GameObject newSky = Instantiate( prefabBackground );
			newSky.transform.SetParent( this.cameraComponent.transform );
			Vector3 posNewSky = Vector3.zero;
			posNewSky.z = 100;
			newSky.transform.localPosition = posNewSky;
			newSky.transform.localScale = Vector3.one;
			
			this.parallaxManager = newSky.GetComponent<ParallaxManager>();
			if( this.parallaxManager != null )
			{
				// Initialize is only called when the prefab carries a ParallaxManager.
				this.parallaxManager.Initialize( this.cameraComponent );
			}
		}
		else
		{
			Debug.LogError("NO BACKGROUND PREFAB LOADED");
		}
	}

	/// <summary>
	/// Teleports the camera; when locking is asked for, Y is raised to the bottom limit. The
	/// caller's Z is replaced by the camera's own Z. parallaxManager is used without a check, so a
	/// background must already be set.
	/// </summary>
	public void ResetCameraPosition( Vector3 newPosition, bool isInitialeReset, bool enableLocked )
	{
		this.currentDirForceToOpposite = 0;

		newPosition.z = this.transform.position.z;

		Vector3 finalPosition = Vector3.zero;
		
		// An initial reset always applies the bottom clamp, whatever enableLocked says.
		bool doLockCamera = ( isInitialeReset || enableLocked ); 
		
		finalPosition.x = newPosition.x;
		if( doLockCamera && newPosition.y < this.currentBottomLeftCorner.y )
		{
			finalPosition.y = this.currentBottomLeftCorner.y;
		}
		else
		{
			finalPosition.y = newPosition.y;
		}

		if( isInitialeReset )
		{
			// An initial reset turns off both follows until the next
			// SetCurrentXLimits/SetCurrentYLimits.
			this.canLerpX = false;
			this.canLerpY = false;
		}

		finalPosition.z = newPosition.z;

		this.transform.position = finalPosition;

		// Storing the teleport target as the previous position keeps the jump from being read as
		// player movement on the next frame.
		this.previousPlayerPositionProcessed = newPosition;

		if( isInitialeReset )
		{
			this.parallaxManager.ResetToInitial();
		}
		else
		{
			this.parallaxManager.ResetInGame( enableLocked );
		}
	}

	/// <summary>
	/// Moves the background root and every child, inactive ones included, onto the named layer.
	/// </summary>
	public void SetLayerParallaxBackGround( string nameLayer )
	{
		if( this.parallaxManager != null )
		{
			int layer = LayerMask.NameToLayer( nameLayer );

			// background
			Transform[] child = this.parallaxManager.GetComponentsInChildren<Transform>( true );
			foreach( Transform current in child )
			{
				current.gameObject.layer = layer;
			} 
		}
	}

	public void SetTwoPlayerProperties()
	{
		this.currentDistanceReachToForce = 1.0f;
		this.currentAddXLimits = TWO_PLAYER_LIMITX_ADDER;
		this.currentDividAddXLimits = TWO_PLAYER_DIVID_WIDTH_CAM;
	}

	/// <summary>
	/// Keeps the current width divisor and turns the X follow off until SetCurrentXLimits works out
	/// canLerpX again.
	/// </summary>
	public void SetTutorialPlayerProperties()
	{
		this.currentDistanceReachToForce = 2;
		this.currentAddXLimits = TWO_PLAYER_LIMITX_ADDER + 1;
		this.canLerpX = false;
	}

	public void AddMaskToCamera()
	{
		int layerMask = LayerMask.NameToLayer( "UIPlayer2" );

		// Sets the UIPlayer2 bit in the culling mask; for layer 9 that is 1 << 9 = 512.
		// RemoveMaskToCamera clears the same bit.
		this.cameraComponent.cullingMask = this.cameraComponent.cullingMask  | (1 << layerMask);

	}

	public void RemoveMaskToCamera()
	{
		int layerMask = LayerMask.NameToLayer( "UIPlayer2" );
		
		this.cameraComponent.cullingMask = this.cameraComponent.cullingMask & ~ (1 << layerMask);
	}


	/// <summary>
	/// Builds the Y range 5 units inside the CameraManager corners and puts the camera on the
	/// bottom of it.
	/// </summary>
	public void InitCurrentLimits()
	{
		Vector3 posCam = this.transform.position;

		this.currentBottomLeftCorner.y = CameraManager.BottomLeftCornerPosition.y + this.GLOBAL_Y_ADDER;
		this.currentTopRightCorner.y = CameraManager.TopRightCornerPosition.y - this.GLOBAL_Y_ADDER;
		
		posCam.y = this.currentBottomLeftCorner.y;
		
		this.transform.position = posCam;

	}

	/// <summary>
	/// Only the bottom limit changes: the room floor plus the CameraManager bottom plus 4. With
	/// bottom 0 and limit 3 it becomes 7. Any Y catch-up or lock is reset.
	/// </summary>
	public void SetCurrentYLimits( float currentPlayerLimit )
	{
		float previousBottomLeftCornerY = this.currentBottomLeftCorner.y;
		
		this.currentBottomLeftCorner.y = currentPlayerLimit + ( CameraManager.BottomLeftCornerPosition.y + ( this.GLOBAL_Y_ADDER - 1 ));
		this.currentFloatAddedY = 0;
		isYLocked = false;

		// A raised floor starts an eased transition from the camera's Y; a lowered one is applied
		// at once by the clamp.
		if( previousBottomLeftCornerY < this.currentBottomLeftCorner.y )
		{
			this.currentLerpY = 0;
			this.isLerpLimitsY = true;
			
			this.limitStartPosCameraY.y = this.transform.position.y;
			this.limitToReachPosPlayerY.y = this.currentBottomLeftCorner.y;
					
			float distanceBetweenPosYCs = Vector3.Distance( this.limitStartPosCameraY, this.limitToReachPosPlayerY );
			this.tresholdLerpLimitY = this.ValidateThreshold( this.tresholdLerpLimitY, distanceBetweenPosYCs );
		}
		else
		{
			this.isLerpLimitsY = false;
		}


		//////////////////// Y
		float sizeYProper = this.currentTopRightCorner.y - ( currentPlayerLimit + CameraManager.BottomLeftCornerPosition.y ) + 1;

		Vector3 bottomLeftCameraPoint = this.cameraComponent.ScreenToWorldPoint( new Vector3( 0, 0, 0 ));
		Vector3 topRightCameraPoint = this.cameraComponent.ScreenToWorldPoint( new Vector3( Screen.width, Screen.height, 0 )); 
		
		float cameraSize = topRightCameraPoint.y - bottomLeftCameraPoint.y;

		this.canLerpY = sizeYProper >= cameraSize;
	}

	/// <summary>
	/// Example in one-player mode with limitsX (0,40) and a 20-unit-wide view: margins give -4 and
	/// 43, the clamp corners become 6 and 33, the level width is 47, and the follow is enabled
	/// because 47 &gt;= 20 and they differ by more than 1. The left margin is one unit wider than
	/// the right.
	/// </summary>
	public void SetCurrentXLimits( Vector2 limitsX )
	{
		Vector3 bottomLeftCameraPoint = this.cameraComponent.ScreenToWorldPoint( new Vector3( 0, 0, 0 ));
		Vector3 topRightCameraPoint = this.cameraComponent.ScreenToWorldPoint( new Vector3( Screen.width, Screen.height, 0 )); 

		float cameraWidth = topRightCameraPoint.x - bottomLeftCameraPoint.x;


		float bottomLeftCornerLocalX = limitsX.x - ( this.currentAddXLimits + 1 );
		float topRightCornerLocalX = limitsX.y + this.currentAddXLimits ;
		
		this.currentBottomLeftCorner.x = bottomLeftCornerLocalX + cameraWidth / this.currentDividAddXLimits;
		this.currentTopRightCorner.x = topRightCornerLocalX - cameraWidth / this.currentDividAddXLimits;

		float currentLevelWidth = topRightCornerLocalX - bottomLeftCornerLocalX; 

		// currentFloatAdded = 0 force to reinit del currentFloatAdded au cas ou il avancait encore sur le changement de salle
		this.currentFloatAdded = 0;
		this.currentDirForceToOpposite = 0;

		// If the new range leaves the camera outside, it eases to the nearer corner instead of
		// jumping.
		if( this.transform.position.x < this.currentBottomLeftCorner.x || this.transform.position.x > this.currentTopRightCorner.x )
		{
			this.currentLerpX = 0;
			this.isLerpLimitsX = true;

			this.limitStartPosCameraX.x = this.transform.position.x;
			this.limitToReachPosPlayerX.x = this.transform.position.x < this.currentBottomLeftCorner.x ? this.currentBottomLeftCorner.x : this.currentTopRightCorner.x;
			
			float distanceBetweenPoses = Vector3.Distance(this.limitStartPosCameraX, this.limitToReachPosPlayerX);

			this.tresholdLerpLimitX = this.ValidateThreshold( this.tresholdLerpLimitX, distanceBetweenPoses);

		}
		else
		{
			this.isLerpLimitsX = false;
		}



		////////////// X
		float sizeXProper = cameraWidth / ( this.currentDividAddXLimits / 2 );

		float deltaLevelWidth = Mathf.Abs( currentLevelWidth - sizeXProper );
		
		this.canLerpX = currentLevelWidth >= sizeXProper && deltaLevelWidth > 1;
	}

	public void CopyValue( CameraController controllerToCopy )
	{
		this.parallaxManager.CopyValue( controllerToCopy.parallaxManager );
	}

	/// <summary>
	/// The step per call is 0.02 times the distance, capped at 0.05: distance 2 gives 0.04 (about
	/// 25 calls) and distance 10 gives 0.05 (about 20 calls). At a distance of 1 or less the step
	/// passed in is returned unchanged. The step is added per call, not scaled by frame time.
	/// </summary>
	private float ValidateThreshold( float tresholdLerpLimit, float distance)
	{
		if( distance > 1 )
		{
			tresholdLerpLimit = 0.02f * distance;
			
			if( tresholdLerpLimit > 0.05f )
			{
				tresholdLerpLimit = 0.05f;
			}
		}

		return tresholdLerpLimit;
	}

	/// <summary>
	/// The factor is raised before the lerp, and Vector3.Lerp clamps it, so the last step lands on
	/// the target; once it passes 1 the transition ends and the camera stays where it is.
	/// </summary>
	private float ProcessLerpYCameraLimits()
	{
		if( this.currentLerpY <= 1.0f )
		{
			this.currentLerpY += this.tresholdLerpLimitY;
			return Vector3.Lerp( this.limitStartPosCameraY, this.limitToReachPosPlayerY, this.currentLerpY ).y; 
		}
		else
		{
			this.isLerpLimitsY = false;
			return this.transform.position.y;
		}
	}

	private float ProcessLerpXCameraLimits()
	{
		if( this.currentLerpX <= 1.0f )
		{
			this.currentLerpX += this.tresholdLerpLimitX;
			return Vector3.Lerp( this.limitStartPosCameraX, this.limitToReachPosPlayerX, this.currentLerpX ).x;
		}
		else
		{
			this.isLerpLimitsX = false;
			return this.transform.position.x;
		}
	}
	


	/// <summary>
	/// X direction is the sign of the velocity, or, on a moving platform, the sign of the position
	/// change since the last frame. On each axis a running limit transition takes priority; if
	/// there is none and the follow is off, that axis stays put.
	/// </summary>
	public void PlaceCameraOnCharacter()
	{
		Vector3 cameraNewPosition = this.transform.position;
		
		float currentDirX = 0;
		
		if( !playerManager.IsInPlatformMove() )
		{
			currentDirX = Math.Sign( playerManager.GetVelocity().x );
		}
		else
		{
			if( playerManager.transform.position.x < this.previousPlayerPositionProcessed.x )
			{
				currentDirX = -1;
			}
			else if( playerManager.transform.position.x > this.previousPlayerPositionProcessed.x )
			{
				currentDirX = 1;
			}
		}

		
		if( !isLerpLimitsX )
		{
			if( this.canLerpX )
			{
				cameraNewPosition.x = this.GlobalLerpX( currentDirX, cameraNewPosition.x );
			}
		}
		else
		{
			cameraNewPosition.x = this.ProcessLerpXCameraLimits();
		}

		if( !isLerpLimitsY )
		{
			if( this.canLerpY )
			{
				cameraNewPosition.y = this.GlobalLerpY( currentDirX, cameraNewPosition.y );
			}
		}
		else
		{
			cameraNewPosition.y = this.ProcessLerpYCameraLimits();
		}

		// The movement is measured before the transform changes and is passed to the background
		// for its parallax offset.
		Vector3 camDifference = cameraNewPosition - this.transform.position;
		
		// Updated only after GlobalLerpY, which still needs last frame's position to find the
		// vertical direction.
		this.previousPlayerPositionProcessed = this.playerManager.transform.position;

		this.transform.position = cameraNewPosition;

		if( this.parallaxManager != null )
		{
			this.parallaxManager.UpdateBackGrounds( camDifference );
		}
	}

	/// <summary>
	/// Leads the player by one unit in their direction of motion. From rest, a follow starts once
	/// the player is more than 2 units away and moving. TestIfCanForcePositionSide then decides
	/// whether this frame may move and whether the side flips, and ApplyForceToSideLerp moves the
	/// camera. Distances use only X, so they are absolute X differences.
	/// </summary>
	public float GlobalLerpX( float currentDir, float cameraX )
	{
		Vector3 newCameraPos = Vector3.zero;
		newCameraPos.x = this.transform.position.x;
		
		Vector3 newPlayerPos = Vector3.zero;
		newPlayerPos.x = this.playerManager.transform.position.x;

		Vector3 savePosCameraX = newCameraPos;
		Vector3 savePosPlayerX = newPlayerPos;
	
		float distanceX = Vector3.Distance( newCameraPos, newPlayerPos);

		Vector3 deltaPosPlayerX = Vector3.zero;
		deltaPosPlayerX.x = this.previousPlayerPositionProcessed.x;

		float mult = 8.0f;

		bool canMoveToLeft = false;
		bool canMoveToRight = false;

		// EST EN POSITION SURE
		if( this.currentDirForceToOpposite == 0 )
		{
			if( distanceX > 2.0f )
			{
				if( currentDir > 0 )
				{
					this.isGoToOppositeForce = false;
					this.currentDirForceToOpposite = -1;
					this.currentFloatAdded = Time.deltaTime;
					this.currentAdderX = 1.0f;
				}
				else if( currentDir < 0)
				{
					this.isGoToOppositeForce = false;
					this.currentDirForceToOpposite = 1;
					this.currentFloatAdded = Time.deltaTime;
					this.currentAdderX = 1.0f;
				}
			}
		}
		// FORCE A GAUCHE 
		else if( this.currentDirForceToOpposite < 0 )
		{
			// The first ref flag says whether the active side may move this frame; the second is
			// set only when the side flips, and the flip then takes effect in the apply block
			// below on the same call.
			TestIfCanForcePositionSide(true, currentDir, distanceX, savePosPlayerX, savePosCameraX, ref canMoveToLeft, ref canMoveToRight);
		}
		// FORCE A DROITE
		else if( this.currentDirForceToOpposite > 0 )
		{
			TestIfCanForcePositionSide(false, currentDir, distanceX, savePosPlayerX, savePosCameraX, ref canMoveToRight, ref canMoveToLeft);
		}

		/////////////////////////// APPLY LERP

		// FORCE A GAUCHE 
		if( this.currentDirForceToOpposite < 0 )
		{
			if( canMoveToLeft )
			{
				// A force of -1 began with the player moving right, so the target is one unit
				// ahead on the right; +1 mirrors this.
				newPlayerPos.x += 1;
				
				cameraX = this.ApplyForceToSideLerp( distanceX, mult, newPlayerPos, newCameraPos, cameraX );
			}
		}
		// FORCE A DROITE
		else if( this.currentDirForceToOpposite > 0 )
		{
			if( canMoveToRight )
			{
				newPlayerPos.x -= 1;

				cameraX = this.ApplyForceToSideLerp( distanceX, mult, newPlayerPos, newCameraPos, cameraX );
			}
		}

		// Adding the absolute gap sets cameraX exactly to the corner it crossed.
		if( cameraX < this.currentBottomLeftCorner.x )
		{
			cameraX += Mathf.Abs( cameraX - this.currentBottomLeftCorner.x );
		}
		else if( cameraX > this.currentTopRightCorner.x )
		{
			cameraX -= Mathf.Abs( cameraX - this.currentTopRightCorner.x );
		}

		return cameraX;
	}

	/// <summary>
	/// Ignores the direction passed in and works out its own from vertical velocity or platform
	/// movement. A catch-up starts when the camera is unlocked, idle and more than 1.5 units away.
	/// Its factor grows by deltaTime times an adder that rises 0.01 per frame. Within 0.01 of the
	/// player it locks onto the player's Y.
	/// </summary>
	public float GlobalLerpY( float currentDir, float cameraY )
	{
		Vector3 newCameraPos = Vector3.zero;
		newCameraPos.y = this.transform.position.y;
		
		Vector3 newPlayerPos = Vector3.zero;
		newPlayerPos.y = this.playerManager.transform.position.y;

		currentDir = 0;
		
		if( !playerManager.IsInPlatformMove() )
		{
			currentDir = Math.Sign( playerManager.GetVelocity().y );
		}
		else
		{
			if( playerManager.transform.position.y < this.previousPlayerPositionProcessed.y )
			{
				currentDir = -1;
			}
			else if( playerManager.transform.position.y > this.previousPlayerPositionProcessed.y )
			{
				currentDir = 1;
			}
		}

		if( isYLocked && currentDir == 0 )
		{
			isYLocked = false;
		}
		
		float distanceY = Vector3.Distance( newCameraPos, newPlayerPos);
		
		if( !isYLocked && currentFloatAddedY == 0 	&& distanceY > 1.5f )
		{
			currentFloatAddedY = Time.deltaTime;
			currentAdderY = 1.0f;
		}

		
		if( currentFloatAddedY > 0 )
		{
			currentFloatAddedY += Time.deltaTime * currentAdderY;
			
			currentAdderY += (0.01f);
			
			Vector3 camLerp = Vector3.Lerp( newCameraPos, newPlayerPos, currentFloatAddedY );
			distanceY = Vector3.Distance( camLerp, newPlayerPos);
			
			if( distanceY > 0.01f )
			{
				cameraY = camLerp.y;
			}
			else
			{
				isYLocked = true;
				currentFloatAddedY = 0;
				cameraY = newPlayerPos.y;
			}
		}

		if( isYLocked )
		{
			cameraY = newPlayerPos.y;
		}

		if( cameraY < this.currentBottomLeftCorner.y )
		{
			cameraY += Mathf.Abs( cameraY - this.currentBottomLeftCorner.y );
		}
		else if( cameraY > this.currentTopRightCorner.y + 1 )
		{
			cameraY -= Mathf.Abs( cameraY - ( this.currentTopRightCorner.y + 1 ));
		}

		return cameraY;
	}

	/// <summary>
	/// Case where the player moves against the active side: if they get far enough from the camera,
	/// or from posToReach while holding it, the side flips and the lerp restarts. Otherwise
	/// posToReach is set once to one unit past the player, and the camera moves only while a lerp
	/// is active. Case where they move with the side: a hold is cleared once the camera is no
	/// longer beyond that one-unit lead. With no direction, the camera moves only while the lerp is
	/// active.
	/// </summary>
	private void TestIfCanForcePositionSide(bool isForceRight, float currentDir, float distanceX, Vector3 savePosPlayerX, Vector3 savePosCameraX, ref bool canRight, ref bool canLeft)
	{
		if( isForceRight ? currentDir < 0 : currentDir > 0 )
		{
			// POUR CAS GALERE PLATE FORME
			float distancetest= distanceX;
			
			if( this.isGoToOppositeForce && currentFloatAdded != 0 )
			{
				Vector3 newPos = Vector3.zero;
				newPos.x = posToReach;
				distancetest = Vector3.Distance( newPos, savePosPlayerX);
			}
			
			if( distancetest > currentDistanceReachToForce )
			{
				currentDirForceToOpposite = isForceRight ? 1 : -1; 
				currentFloatAdded = Time.deltaTime; 
				isGoToOppositeForce = false;
				
				canRight = false;
				canLeft = true;
			}
			else
			{
				if( !isGoToOppositeForce && currentFloatAdded != 0 )
				{
					posToReach = savePosPlayerX.x + ( isForceRight ? 1 : -1);
				}
				
				isGoToOppositeForce = true;
				
				canRight = currentFloatAdded != 0;
			}
		}
		else if( isForceRight ? currentDir > 0 : currentDir < 0 )
		{
			if( isGoToOppositeForce )
			{
				if( isForceRight ? savePosCameraX.x > savePosPlayerX.x + 1 : savePosCameraX.x < savePosPlayerX.x - 1 )
				{
					if( currentFloatAdded == 0 )
					{
						canRight = false;
					}
					else
					{
						canRight = true;
					}
				}
				else
				{
					isGoToOppositeForce = false;
					
					canRight = true;
				}
			}
			else
			{
				canRight = true;
			}
		}
		else if( currentFloatAdded != 0 )
		{
			canRight = true;
		}
	}
	
	/// <summary>
	/// Eases from the camera's current position, not a fixed start, so the growing factor makes it
	/// speed up. Within 1 unit an extra boost is added: at 0.5 units, five times the base increment
	/// of deltaTime/8. Within 0.01 it snaps and clears the factor; after that each call puts the
	/// camera right on the target.
	/// </summary>
	private float ApplyForceToSideLerp( float distanceX, float mult, Vector3 savePosPlayerX, Vector3 savePosCameraX, float posCam )
	{
		if( currentFloatAdded > 0 )
		{
			if( isGoToOppositeForce )
			{
				savePosPlayerX.x = posToReach;
			}
			
			distanceX = Vector3.Distance( savePosCameraX, savePosPlayerX );
			currentFloatAdded += Time.deltaTime / mult * currentAdderX;
			
			if( distanceX < 1 )
			{
				currentFloatAdded += Time.deltaTime / mult * ( (1 - distanceX) * 10 );
			}
			
			Vector3 camLerpX = Vector3.Lerp( savePosCameraX, savePosPlayerX, currentFloatAdded );
			distanceX = Vector3.Distance( camLerpX, savePosPlayerX );
			
			if( distanceX > 0.01f )
			{
				posCam = camLerpX.x;
			}
			else
			{
				currentFloatAdded = 0;
				posCam = savePosPlayerX.x;
			}
			
		}
		else
		{
			posCam = savePosPlayerX.x;
		}
		
		return posCam;
	}
	////// SHAKE

	public void EnableShake( bool enable )
	{
		this.canContinue = enable;
		
		if( enable )
		{
			this.isEndShake = false;
			this.currentLerpShake = 0;
			this.originShakeLerp = this.transform.position;
			this.targetShake = this.transform.position;
			this.targetShake.x += this.distanceToShake;
		}
	}
	
	/// <summary>
	/// Each leg takes about 1/15 s. While enabled, the camera swings 0 → 0.1 → -0.1 → 0.1. After
	/// disabling, a single-distance leg returns it to the centre (0.1 → 0), and the next finished
	/// check returns true. Call this every frame until it does.
	/// </summary>
	public bool UpdateShake()
	{
		if( this.currentLerpShake <= 1 )
		{
			this.currentLerpShake += Time.deltaTime * 15.0f;
			
			this.transform.position = Vector3.Lerp( this.originShakeLerp, this.targetShake, this.currentLerpShake );
		}
		else
		{
			if( this.canContinue )
			{
				this.SetNextShake( 2 );
			}
			else
			{
				if( !this.isEndShake )
				{
					this.isEndShake = true;
					
					this.SetNextShake( 1 );
				}
				else
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// The new leg goes the other way from the previous one, starting at the camera's current
	/// position.
	/// </summary>
	private void SetNextShake( float multDistance )
	{
		this.currentLerpShake = 0;

		bool isLeftToRight = this.originShakeLerp.x < this.targetShake.x;

		this.originShakeLerp = this.transform.position;
		this.targetShake = this.transform.position;
		this.targetShake.x += ( isLeftToRight ? -1 : 1 ) * (this.distanceToShake * multDistance);
	}

	/// <summary>
	/// parallaxManager is used directly, so a background must already be set.
	/// </summary>
	public void EnableBackgroundParallax( bool enable )
	{
		this.parallaxManager.gameObject.SetActive( enable );
		this.parallaxManager.EnableBackGround( enable );
	}

	/// <summary>
	/// Uses the camera centre to tell the player, for each indicator type, whether its object is
	/// off-screen and which way it lies.
	/// </summary>
	public void OnUIIndicatorUpdate( Dictionary< TypePositionIndicator, GameObject> currentIndicatorAvailable )
	{
		if( currentIndicatorAvailable != null )
		{
			this.currentCenterTestPos = this.transform.position;
			
			foreach( TypePositionIndicator keyIndicator in currentIndicatorAvailable.Keys )
			{
				this.UpdateIndicatorByType( keyIndicator, currentIndicatorAvailable[ keyIndicator ] );
			}
		}

	}

	private void UpdateIndicatorByType( TypePositionIndicator typeIndicator, GameObject objectToIndicate )
	{
		this.currentTestGoTestPos = objectToIndicate.transform.position;
		
		bool isOtherInside = this.IsGameObjectInCamera( objectToIndicate );
		
		this.UpdateIndicatorData();
		
		this.playerManager.CmdPlayerUpdateIndicators( typeIndicator, !isOtherInside, this.directionBetween );
	}

	/// <summary>
	/// Normalised 2D direction from the camera to the object: an offset of (3,4) gives (0.6,0.8).
	/// When the two points coincide, the previous direction is kept.
	/// </summary>
	private void UpdateIndicatorData()
	{
		Vector2 betweenX = Vector2.zero;
		betweenX.x = this.currentTestGoTestPos.x - this.currentCenterTestPos.x;
		betweenX.y = this.currentTestGoTestPos.y - this.currentCenterTestPos.y;
		
		float distanceBetween = betweenX.magnitude;
		
		if (distanceBetween != 0) {
			this.directionBetween.x = betweenX.x / distanceBetween;
			this.directionBetween.y = betweenX.y / distanceBetween;
		}
	}

	/// <summary>
	/// The view rectangle comes from converting the background's viewport corner vectors to world
	/// space. Margins widen it on both sides, and negative margins shrink it. The comparisons are
	/// strict, so a point exactly on an edge counts as outside.
	/// </summary>
	public bool IsGameObjectInCamera( GameObject testedGo, float distanceToAddX = 0, float distanceToAddY = 0  )
	{
		Vector3 cameraTopRightVP = this.cameraComponent.ViewportToWorldPoint( this.parallaxManager.topRightVector );
		Vector3 cameraBottomLeftVP = this.cameraComponent.ViewportToWorldPoint( this.parallaxManager.bottomLeftVector );

		if( distanceToAddX != 0 )
		{
			cameraTopRightVP.x += distanceToAddX;
			cameraBottomLeftVP.x -= distanceToAddX;
		}

		if( distanceToAddY != 0 )
		{
			cameraTopRightVP.y += distanceToAddY;
			cameraBottomLeftVP.y -= distanceToAddY;
		}


		bool testedGameObjectIsInside = false;
		
		Vector3 testedPosition = testedGo.transform.position;
		
		if( cameraTopRightVP.x > testedPosition.x && cameraTopRightVP.y > testedPosition.y &&
		   cameraBottomLeftVP.x < testedPosition.x && cameraBottomLeftVP.y < testedPosition.y ) 
		{
			testedGameObjectIsInside = true;
		}
		
		return testedGameObjectIsInside;
	}

	/// <summary>
	/// Draws the last indicated object, the direction toward it, and both clamp corners in the
	/// editor.
	/// </summary>
	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawSphere( this.currentTestGoTestPos, 0.5f);
		Gizmos.color = Color.red;
		
		Vector3 centerPos = this.currentCenterTestPos;
		Vector3 endPos = this.currentCenterTestPos + this.directionBetween;
		Gizmos.DrawLine( centerPos, endPos );

		Gizmos.color = Color.black;
		Gizmos.DrawSphere( this.currentBottomLeftCorner, 0.5f);

		Gizmos.color = Color.black;
		Gizmos.DrawSphere( this.currentTopRightCorner, 0.5f);
	}

	private void DrawViewportGizmos( Vector3 pos, Color color )
	{
		Gizmos.color = color;
		Gizmos.DrawSphere( pos, 0.5f);
	}

}
