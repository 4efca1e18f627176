/*
 * Base behaviour for each piece on the board: binding to a Cell, animating moves to that cell's
 * position, and deciding when to check for burns and harvests. Movement runs SetCell or
 * MoveToCell, then NormalizePosition, then the Drop or Fly coroutine, then a callback. The
 * callback marks the piece ready after a short delay and either schedules a burn check (if the
 * piece will keep falling) or checks at once. Killing is deferred while hard locks are held:
 * CandyKill sets needToKill, and the last UnlockThis finishes the kill. The lock counters mirror
 * calls into The.gameLogic, so each lock needs its matching unlock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CandyObject : MonoBehaviour
{
	private Material material;

	internal Cell Cell;

	private Vector3 initialScale;

	/// <summary>
	/// Set 0.1 seconds after the piece settles; together with ReadyInProgress it lets a settling
	/// piece below count as ready.
	/// </summary>
	internal bool Ready;

	private bool activated;

	internal bool activationDisabled;

	private bool activatedThis;

	/// <summary>
	/// Hard lock count; while it is above zero, a kill that isn't forced only sets needToKill.
	/// </summary>
	private int locked;

	/// <summary>
	/// Soft lock count held through LockFall and BlockInput; only the final Delete waits on it.
	/// </summary>
	private int softLocked;

	internal bool needToKill;

	internal MovingJelly movingJelly;

	private Renderer render;

	/// <summary>
	/// Consumed by Update once the game logic is ready and this piece has no hard lock.
	/// </summary>
	internal bool checkBurnScheduled;

	internal bool killed;

	/// <summary>
	/// Fall speed in local units per second; CheckCollision limits it to the speed of the candy
	/// below.
	/// </summary>
	private float velocity;

	/// <summary>
	/// Frame on which the last drop or fly ended; a drop starting more than one frame later
	/// restarts from rest.
	/// </summary>
	private int lastVelocityFrame;

	private Vector3 lastDirection;

	private bool killEffectPlayed;

	private bool animated;

	private bool ReadyInProgress;

	/// <summary>
	/// Running counter appended to names so each name is unique.
	/// </summary>
	private static int nameIndex;

	private int lockedFall;

	private int lockedInput;

	private int lockedCommon;

	/// <summary>
	/// Set as soon as any kill path starts, even a deferred one; CanPossiblyFallDown reads it
	/// through WillBeKilled.
	/// </summary>
	private bool willBeKilled;

	protected Animator animator;

	/// <summary>
	/// Frame of the last normal burn sound, shared by all pieces, so at most one plays per frame.
	/// </summary>
	private static int lastNormalSound;

	/// <summary>
	/// Without an animator, selection brightens the material tint; with one, it drives the Selected
	/// parameter.
	/// </summary>
	internal bool Selected
	{
		set
		{
			if (animator == null)
			{
				material.SetColor("_TintColor", value ? new Color(1f, 1f, 1f, 0.5f) : new Color(0.5f, 0.5f, 0.5f, 0.5f));
			}
			else
			{
				animator.SetBool("Selected", value);
			}
		}
	}

	internal bool Dead
	{
		// Setting any value starts the death visuals; the value itself is ignored.
		set
		{
			if (animator == null)
			{
				iTween.ScaleTo(gameObject, Vector3.zero, 0.8f);
				Instantiate(GamePrefabs.instance.starParticles, transform.position, Quaternion.identity);
			}
			else
			{
				animator.SetTrigger("Dead");
			}
		}
	}

	public virtual bool CanExplode()
	{
		return false;
	}

	/// <summary>
	/// Checks harvest and burns now when the game logic is unlocked or the call is forced;
	/// otherwise Update handles it later. Does nothing once killed.
	/// </summary>
	public void CheckBurn(bool forced)
	{
		if (!killed)
		{
			if (The.gameLogic.IsUnlocked() || forced)
			{
				CheckHarvest();
				CheckBurnPrivate(forced);
			}
			else
			{
				ScheduleCheckBurn();
			}
		}
	}

	protected void ScheduleCheckBurn()
	{
		checkBurnScheduled = true;
		// Resetting the lose timer keeps the game from ending while this piece has a pending
		// check.
		The.gameLogic.ResetLoseTimer();
	}

	protected virtual bool CheckHarvest()
	{
		if (The.level.WinCondition == WinCondition.CollectTargetItems && Cell.collector && The.level.FitTarget(this))
		{
			Harvest();
			return true;
		}
		return false;
	}

	public void Burn(bool scores, BurnKind burnKind, int index)
	{
		// activatedThis lets each piece burn once. The coroutine belongs to the game logic object,
		// so StopAllCoroutines on this piece does not stop it.
		if (!activatedThis && !activationDisabled)
		{
			activatedThis = true;
			The.gameLogic.StartCoroutine(BurnSimple(scores, burnKind, index));
		}
	}

	protected abstract IEnumerator BurnSimple(bool scores, BurnKind burnKind, int index);

	public virtual void NotifyBurn(int pathLength, BurnKind burnKind)
	{
	}

	public virtual void CancelNotifyBurn()
	{
	}

	protected virtual bool TryBurn(int pathLength, BurnKind burnKind)
	{
		return true;
	}

	public abstract void CheckBurnPrivate(bool forced);

	public abstract ItemKind GetKind();

	public abstract ColorKind GetColor();

	public abstract bool CanContinueChain(List<CandyObject> candy);

	/// <summary>
	/// Must run once before use. It caches the animator, renderer and material, registers with the
	/// cell, and copies the speed of the candy one row down (the direction falls go), so a column
	/// keeps moving together. A cell marked MovingJelly becomes Normal and the jelly moves onto
	/// this candy.
	/// </summary>
	protected void ManualStart(Cell cell)
	{
		animator = GetComponentInChildren<Animator>();
		render = transform.GetComponentInChildren<Renderer>();
		material = render.material;
		material.shader = GamePrefabs.instance.ObjectsShader;
		initialScale = transform.localScale;
		gameObject.AddComponent<CandyObjectTouch>();
		SetCell(cell, null, true, false);
		CandyObject neighbour = GetNeighbour(0, 1);
		if (neighbour != null)
		{
			velocity = neighbour.velocity;
		}
		// For column 2, row 5 this gives "2x5 <kind> <color> <counter>".
		name = string.Format("{0}x{1} {2} {3} {4}", cell.column, cell.row, GetKind(), GetColor(), nameIndex++);
		The.gameLogic.OnCreateCandy(this);
		if (Cell.cellConfig.cellKind == CellKind.MovingJelly)
		{
			Cell.cellConfig.cellKind = CellKind.Normal;
			AddMovingJelly();
		}
	}

	/// <summary>
	/// Delays the pulse by time seconds; Animate cancels any pending invoke and restarts the pulse.
	/// </summary>
	internal void AnimateIn(float time)
	{
		Invoke("Animate", time);
	}

	internal void Animate()
	{
		animated = true;
		CancelInvoke("Animate");
		StopCoroutine("AnimateCoroutine");
		StartCoroutine("AnimateCoroutine");
	}

	/// <summary>
	/// Pulses forever between scale/1.2 and scale*1.2, 0.8 seconds each way, until StopAnimating
	/// stops it.
	/// </summary>
	private IEnumerator AnimateCoroutine()
	{
		while (true)
		{
			Vector3 largeScale = initialScale * 1.2f;
			Vector3 smallScale = initialScale / 1.2f;
			Timer t = new Timer(0.8f);
			while (!t.IsEnded())
			{
				transform.localScale = Vector3.Lerp(smallScale, largeScale, t.GetCompletePercent());
				yield return null;
			}
			t = new Timer(0.8f);
			while (!t.IsEnded())
			{
				transform.localScale = Vector3.Lerp(largeScale, smallScale, t.GetCompletePercent());
				yield return null;
			}
			yield return null;
		}
	}

	internal void StopAnimating()
	{
		// Unity's overloaded equality makes this false for a destroyed object, so the Unity calls
		// are skipped then.
		if (this != null)
		{
			CancelInvoke("Animate");
			StopCoroutine("AnimateCoroutine");
			// The scale is reset only for a pulsing candy that isn't dying, so the death shrink is
			// not overwritten.
			if (!killed && !needToKill && animated)
			{
				transform.localScale = initialScale;
			}
		}
		animated = false;
	}

	/// <summary>
	/// Returns null when this piece has no cell, GetCell gives null, or the cell is empty.
	/// </summary>
	public CandyObject GetNeighbour(int dx, int dy)
	{
		if (Cell == null)
		{
			return null;
		}
		Cell cell = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);
		if (cell != null)
		{
			return cell.candy;
		}
		return null;
	}

	public void SetCell(Cell newCell, Action onReady, bool bounce, bool forced)
	{
		SetCellRaw(newCell);
		NormalizePosition(onReady, bounce, forced);
	}

	/// <summary>
	/// Only the new cell is updated and the old cell keeps its reference, so moves must call
	/// ClearCell first, as MoveToCell does.
	/// </summary>
	public void SetCellRaw(Cell newCell)
	{
		if (Cell != null && Cell.candy != null && Cell.candy != this)
		{
			Debug.LogError("Replacing candy " + Cell.candy + " with " + this + " at " + newCell);
		}
		Cell = newCell;
		Cell.candy = this;
	}

	/// <summary>
	/// Detaches only when the cell still points to this candy; a cell taken by another candy is
	/// left alone, and this piece keeps its Cell.
	/// </summary>
	public void ClearCell()
	{
		if (Cell == null || Cell.candy == null)
		{
			return;
		}
		if (Cell.candy == this)
		{
			Cell.candy = null;
			Cell = null;
		}
	}

	/// <summary>
	/// More than 0.01 units from its cell, the piece animates there (Fly when forced, Drop
	/// otherwise) and is not ready during the move. The callback then snaps it into place, starts
	/// the ready delay, checks or schedules burns, and finally calls onReady.
	/// </summary>
	public void NormalizePosition(Action onReady, bool bounce, bool forced)
	{
		Action callback = delegate
		{
			SetReadyTrue();
			transform.localPosition = Cell.localPosition;
			if (MaybeWillFallDown() || CanFallDiagonal() || CanFallDown())
			{
				ScheduleCheckBurn();
			}
			else
			{
				CheckBurn(false);
			}
			if (onReady != null)
			{
				onReady();
			}
		};
		float distance = Vector3.Distance(Cell.localPosition, transform.localPosition);
		if (distance > 0.01f)
		{
			SetReadyFalse();
			if (forced)
			{
				StartCoroutine(Fly(callback, Cell.localPosition - transform.localPosition));
			}
			else
			{
				StartCoroutine(Drop(bounce, callback, Cell.localPosition - transform.localPosition));
			}
		}
		else
		{
			callback();
		}
	}

	private void SetReadyTrue()
	{
		// Started by name so that SetReadyFalse can stop it by name.
		StartCoroutine("SetReady");
	}

	public void SetReadyFalse()
	{
		Ready = false;
		ReadyInProgress = false;
		StopCoroutine("SetReady");
	}

	private IEnumerator SetReady()
	{
		ReadyInProgress = true;
		// After 0.1 seconds the piece becomes ready and rechecks burns.
		yield return new WaitForSeconds(0.1f);
		Ready = true;
		ReadyInProgress = false;
		CheckBurn(false);
	}

	/// <summary>
	/// Accelerates at 40 units/s² from the current speed. Speed carries over only when the previous
	/// move ended on the previous frame, and a direction change of more than 0.2 divides it by 4.
	/// </summary>
	private IEnumerator Drop(bool bounce, Action callback, Vector3 direction)
	{
		// Cancels a drop sound still pending from an earlier landing.
		CancelInvoke("PlayDropSound");
		float targetPath = direction.magnitude;
		direction = direction.normalized;
		float path = 0f;
		if (lastVelocityFrame + 1 < Time.frameCount)
		{
			velocity = 0f;
		}
		if (Vector3.Distance(direction, lastDirection) > 0.2f)
		{
			velocity /= 4f;
		}
		lastDirection = direction;
		CheckCollision();
		while (true)
		{
			float currentPath = velocity * Time.deltaTime;
			path += currentPath;
			// The overshooting step is not applied; the piece is snapped to its cell after the
			// loop.
			if (path >= targetPath)
			{
				break;
			}
			transform.localPosition += direction * currentPath;
			velocity += 40f * Time.deltaTime;
			CheckCollision();
			yield return null;
		}
		// The piece may have lost its cell during the fall, for example by being killed.
		if (Cell == null)
		{
			yield break;
		}
		transform.localPosition = Cell.localPosition;
		bool canFallDiagonal = CanFallDiagonal();
		bool canFallDown = CanFallDown();
		bool maybeWillFallDown = MaybeWillFallDown();
		Invoke("PlayDropSound", 0.005f);
		// Bounces only when the piece stops here but the cell below may still move. Speed reverses
		// at 15%, so landing at 8 units/s it rises at 1.2 units/s until gravity returns it.
		if (!canFallDiagonal && !canFallDown && maybeWillFallDown && bounce)
		{
			path = 0f;
			velocity = -velocity * 0.15f;
			while (true)
			{
				float currentPath = velocity * Time.deltaTime;
				path += currentPath;
				if (path > 0f)
				{
					break;
				}
				transform.localPosition += direction * currentPath;
				velocity += 40f * Time.deltaTime;
				yield return null;
			}
		}
		lastVelocityFrame = Time.frameCount;
		if (Cell == null)
		{
			yield break;
		}
		transform.localPosition = Cell.localPosition;
		callback();
	}

	private void PlayDropSound()
	{
		SoundFxManager.instance.PlayCandyDropSound();
	}

	/// <summary>
	/// Moves at a constant 7.5 units/s, with no gravity or bounce.
	/// </summary>
	private IEnumerator Fly(Action callback, Vector3 direction)
	{
		float targetPath = direction.magnitude;
		direction = direction.normalized;
		float path = 0f;
		lastDirection = direction;
		velocity = 7.5f;
		while (true)
		{
			float currentPath = velocity * Time.deltaTime;
			path += currentPath;
			if (path >= targetPath)
			{
				break;
			}
			transform.localPosition += direction * currentPath;
			yield return null;
		}
		if (Cell == null)
		{
			yield break;
		}
		transform.localPosition = Cell.localPosition;
		lastVelocityFrame = Time.frameCount;
		if (Cell == null)
		{
			yield break;
		}
		transform.localPosition = Cell.localPosition;
		callback();
	}

	/// <summary>
	/// Caps speed to that of the candy below when it is within 0.8 units, so falling pieces don't
	/// overlap.
	/// </summary>
	private void CheckCollision()
	{
		if (Cell != null)
		{
			Cell cell = The.gameLogic.GetCell(Cell.column, Cell.row + 1);
			if (cell != null && cell.candy != null && cell.candy != this && Vector3.Distance(transform.localPosition, cell.candy.transform.localPosition) < 0.8f)
			{
				velocity = Math.Min(velocity, cell.candy.velocity);
			}
		}
	}

	/// <summary>
	/// True when the cell below can move and is empty, or its candy's velocity vector differs from
	/// this one by more than 0.2, meaning the pieces aren't falling together.
	/// </summary>
	internal bool MaybeWillFallDown()
	{
		Cell cell = The.gameLogic.GetCell(Cell.column, Cell.row + 1);
		return CanMove() && cell != null && cell.CanMove() && (cell.candy == null || Vector2.Distance(cell.candy.velocity * cell.candy.lastDirection, velocity * lastDirection) > 0.2f);
	}

	/// <summary>
	/// OnDestroyCandy is reported only on the first kill request. A hard-locked, unforced kill is
	/// deferred through needToKill, with the effect optionally played now.
	/// </summary>
	public void CandyKill(bool forced, bool stopCoroutines, bool effect)
	{
		willBeKilled = true;
		if (!killed && !needToKill)
		{
			The.gameLogic.OnDestroyCandy(this);
		}
		if (locked == 0 || forced)
		{
			KillRaw(stopCoroutines, effect);
		}
		else if (!needToKill)
		{
			if (effect)
			{
				KillEffect();
			}
			needToKill = true;
		}
	}

	public virtual void Kill()
	{
		CandyKill(false, true, true);
	}

	public void MoveToCell(Cell emptyCell, Action callback, bool bounce, bool forced)
	{
		ClearCell();
		SetCell(emptyCell, callback, bounce, forced);
	}

	public virtual bool CheckFallDiagonalHighPriority()
	{
		return false;
	}

	/// <summary>
	/// Flips left-first and right-first on each call for the cell, so diagonal refills come from
	/// both sides.
	/// </summary>
	public bool CheckFallDiagonal()
	{
		Cell.fallCounter++;
		if (Cell.fallCounter % 2 == 0)
		{
			return CheckFallDiagonal(-1, 1) || CheckFallDiagonal(1, 1);
		}
		return CheckFallDiagonal(1, 1) || CheckFallDiagonal(-1, 1);
	}

	/// <summary>
	/// Always returns true and does not check CanFallDown itself; the caller must check first.
	/// </summary>
	public bool CheckAndFallDown()
	{
		Cell downCell = The.gameLogic.GetDownCell(Cell.column, Cell.row);
		MoveToCell(downCell, null, true, false);
		return true;
	}

	public bool CanFallDiagonal()
	{
		return !killed && (CanFallDiagonal(-1, 1) || CanFallDiagonal(1, 1));
	}

	public bool CanFallDown()
	{
		Cell downCell = The.gameLogic.GetDownCell(Cell.column, Cell.row);
		if (downCell != null && downCell.candy == null && downCell.CanMove() && CanMove())
		{
			return true;
		}
		return false;
	}

	private bool CheckFallDiagonal(int dx, int dy)
	{
		if (CanFallDiagonal(dx, dy))
		{
			Cell cell = The.gameLogic.GetCell(Cell.column, Cell.row + dy);
			// Refuses to slide while the candy directly below is locked or not yet ready, so it
			// settles first.
			if (cell != null && cell.candy != null && !cell.candy.IsUnlockedAndReadyOnProgress())
			{
				return false;
			}
			Cell targetCell = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);
			MoveToCell(targetCell, null, false, false);
			return true;
		}
		return false;
	}

	public bool IsUnlockedAndReadyOnProgress()
	{
		return locked == 0 && (Ready || ReadyInProgress);
	}

	/// <summary>
	/// Scans up the side column from the neighbouring cell (row - i) until a cell is missing or
	/// blocked. Any candy found there would fall straight into the target, so the diagonal move is
	/// refused.
	/// </summary>
	public bool CanFallDiagonal(int dx, int dy)
	{
		if (!CanMove() || killed)
		{
			return false;
		}
		for (int i = 0; i < The.level.MaxSize; i++)
		{
			Cell cell = The.gameLogic.GetCell(Cell.column + dx, Cell.row - i);
			if (cell == null || !cell.CanMove())
			{
				break;
			}
			if (cell.candy != null)
			{
				return false;
			}
		}
		return CanFallDiagonalRaw(dx, dy);
	}

	protected bool CanFallDiagonalRaw(int dx, int dy)
	{
		Cell cell = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);
		// The target must be available, empty, movable and not a generator.
		if (cell != null && cell.cellConfig.isAvalable && cell.candy == null && cell.CanMove() && !cell.IsGenerator)
		{
			return true;
		}
		return false;
	}

	public void KillRaw(bool stopCoroutines, bool effect)
	{
		willBeKilled = true;
		if (!killed)
		{
			OnCandyKilled();
			KillSilent(stopCoroutines, effect);
		}
	}

	/// <summary>
	/// Chocolate overrides this without calling the base, so no neighbour notification is sent for
	/// it.
	/// </summary>
	protected virtual void OnCandyKilled()
	{
		if (movingJelly != null)
		{
			movingJelly.OnCandyKilled();
		}
		Cell.OnCandyKilled();
		The.gameLogic.OnNeighbourKilled(Cell.column, Cell.row);
	}

	/// <summary>
	/// Detaches from the cell and marks the piece killed. With stopCoroutines it first releases
	/// every lock this piece holds in the game logic, because stopped coroutines could no longer
	/// release them.
	/// </summary>
	public void KillSilent(bool stopCoroutines, bool effect)
	{
		willBeKilled = true;
		if (killed)
		{
			Debug.LogWarning("Already killed?");
		}
		else if (this == null)
		{
			Debug.LogWarning("Already killed");
		}
		else
		{
			StopAnimating();
			ClearCell();
			needToKill = false;
			if (stopCoroutines)
			{
				UnlockAll();
				CheckLocks();
				StopAllCoroutines();
			}
			killed = true;
			StartCoroutine(Delete(effect));
		}
	}

	/// <summary>
	/// Waits at least one second for the effect, then until all locks are gone, before destroying.
	/// </summary>
	private IEnumerator Delete(bool effect)
	{
		if (effect)
		{
			KillEffect();
		}
		else
		{
			transform.localScale = Vector3.zero;
		}
		yield return new WaitForSeconds(1f);
		while (IsLocked() || IsLockedSoft())
		{
			yield return null;
		}
		iTween.Stop(gameObject);
		CheckLocks();
		Destroy(gameObject);
	}

	private void CheckLocks()
	{
		if (IsLocked())
		{
			Debug.LogError("StopAllCoroutines on locked " + this);
		}
	}

	public virtual void KillEffect()
	{
		// Runs at most once per piece; NormalBurn is indexed by color minus ColorOffset.
		if (!killEffectPlayed)
		{
			killEffectPlayed = true;
			switch (GetKind())
			{
			case ItemKind.Normal:
				if (lastNormalSound != Time.frameCount)
				{
					lastNormalSound = Time.frameCount;
					SoundUtils.PlaySound(SoundFxManager.instance.NormalBurn[(int)GetColor() - CellConfig.ColorOffset]);
				}
				break;
			case ItemKind.HorizontalEffect:
			case ItemKind.VericalEffect:
				SoundUtils.PlaySound(SoundFxManager.instance.Line);
				break;
			case ItemKind.Cross:
				SoundUtils.PlaySound(SoundFxManager.instance.Cross);
				break;
			case ItemKind.Bomb:
				SoundUtils.PlaySound(SoundFxManager.instance.Bomb);
				break;
			}
			StopAnimating();
			Dead = true;
		}
	}

	protected void Update()
	{
		if (!killed && !needToKill && Cell != null)
		{
			// Runs a scheduled burn check once the game logic is ready.
			if (Cell != null && checkBurnScheduled && The.gameLogic.IsReady() && !IsLocked())
			{
				checkBurnScheduled = false;
				CheckHarvest();
				CheckBurnPrivate(false);
			}
			// A candy whose cell points at another candy is force-killed with no effect.
			if (!killed && Cell.candy != this)
			{
				Debug.LogError("Unknown candy " + this);
				CandyKill(true, true, false);
			}
		}
	}

	public bool CanMove()
	{
		return CanMoveInternal() && Cell.CanMove();
	}

	public virtual bool CanMoveInternal()
	{
		return !killed && !needToKill;
	}

	protected void Harvest()
	{
		The.gameLogic.OnHarvestCollected(this);
		Kill();
	}

	/// <summary>
	/// Each Lock raises both this piece's counters and the game-wide lock, and Unlock must pair
	/// with it. Locks on killed pieces are ignored, but unlocks are not guarded.
	/// </summary>
	public void Lock()
	{
		if (!killed)
		{
			lockedCommon++;
			LockThis();
			The.gameLogic.Lock();
		}
	}

	protected void LockThis()
	{
		if (!killed)
		{
			locked++;
		}
	}

	protected void LockThisSoft()
	{
		if (!killed)
		{
			softLocked++;
		}
	}

	protected void UnlockThisSoft()
	{
		softLocked--;
	}

	protected void UnlockThis()
	{
		locked--;
		// The last hard unlock completes a deferred kill.
		if (!IsLocked() && needToKill)
		{
			KillRaw(true, true);
		}
	}

	public void Unlock()
	{
		lockedCommon--;
		The.gameLogic.Unlock();
		UnlockThis();
	}

	protected void UnlockFall()
	{
		lockedFall--;
		UnlockThisSoft();
		The.gameLogic.UnlockFall();
	}

	protected void LockFall()
	{
		if (!killed)
		{
			lockedFall++;
			LockThisSoft();
			The.gameLogic.LockFall();
		}
	}

	protected void BlockInput()
	{
		if (!killed)
		{
			lockedInput++;
			LockThisSoft();
			The.gameLogic.BlockInput();
		}
	}

	protected void UnblockInput()
	{
		lockedInput--;
		UnlockThisSoft();
		The.gameLogic.UnblockInput();
	}

	public bool IsLocked()
	{
		return locked > 0;
	}

	public bool IsLockedSoft()
	{
		return softLocked > 0;
	}

	/// <summary>
	/// Unwinds each counter through its own unlock method, so the game logic counters drop by the
	/// same amounts.
	/// </summary>
	private void UnlockAll()
	{
		while (lockedFall > 0)
		{
			UnlockFall();
		}
		while (lockedInput > 0)
		{
			UnblockInput();
		}
		while (lockedCommon > 0)
		{
			Unlock();
		}
	}

	private void OnDestroy()
	{
		if (IsLocked() || IsLockedSoft())
		{
			Debug.LogWarning("Destroying locked candy " + this);
		}
	}

	public virtual bool CanShuffle()
	{
		return Cell.IsVisible();
	}

	public virtual bool ReplaceOnShuffle()
	{
		return false;
	}

	internal void StartBurn(int pathLength, BurnKind burnKind, int index)
	{
		// TryBurn lets a subtype absorb the hit, as CageCandy does by losing lives. Only a
		// successful burn marks the piece activated and adds its cell to the burned set.
		if (!activatedThis && TryBurn(pathLength, burnKind))
		{
			activatedThis = true;
			The.gameLogic.AddToBurned(Cell);
			StartCoroutine(BurnSimple(true, burnKind, index));
		}
	}

	protected virtual void AddScore(BurnKind burnKind, int index)
	{
		The.gameLogic.AddScoreNoMult(ScoresSetup.GetScore(GetKind(), burnKind, index), gameObject, GetColor());
	}

	public virtual bool Fit(ItemCount target)
	{
		ColorKind color = GetColor();
		ItemKind kind = GetKind();
		// A Random target color matches any color.
		return target.ItemKind == kind && (target.Color == color || target.Color == ColorKind.Random);
	}

	public virtual BurnEffect GetBurnEffect()
	{
		return BurnEffect.None;
	}

	public virtual void OnNeighbourKilled()
	{
	}

	public virtual int GetObjectEstimatedScore()
	{
		if (movingJelly != null)
		{
			return 1000;
		}
		return 1;
	}

	public virtual bool CanFallDiagonalHighPriority()
	{
		return false;
	}

	public virtual void AfterMove()
	{
	}

	public virtual bool CanBurnChain(List<CandyObject> chain)
	{
		return true;
	}

	public virtual void AddMovingJelly()
	{
		GameObject jellyObject = NGUITools.AddChild(gameObject, GamePrefabs.instance.movingJelly);
		if (jellyObject != null)
		{
			movingJelly = jellyObject.AddComponent<MovingJelly>();
			movingJelly.ManualStart(this);
		}
		else
		{
			Debug.LogError("movin jelly not found!");
		}
	}

	public bool CanPossiblyFallDown()
	{
		if (CanFallDown())
		{
			return true;
		}
		// Also true when the candy below is already set to be killed, since its cell will free up.
		if (Cell.Down != null && Cell.Down.candy != null && Cell.Down.candy.WillBeKilled())
		{
			return true;
		}
		return false;
	}

	public bool WillBeKilled()
	{
		return willBeKilled;
	}

	public virtual bool CanBeAffectedWithSplash()
	{
		return true;
	}

	public virtual bool CanBeEatenByChocolate()
	{
		return false;
	}
}
