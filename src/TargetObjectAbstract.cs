/*
 * Adds the bookkeeping AITargetManager needs to a fireable target: detection age, re-target time,
 * allowed aim-point types, score, player choice and a wiped flag.
 */
using SeltaVel.Core.Id;
using SeltaVel.Core.Returns;
using SeltaVel.Core.Returns.Interfaces;
using SeltaVel.Core.Widgets;
using UnityEngine;

public abstract class TargetObjectAbstract : TargetObjectJustEnoughToFireUpon , ITargetObject, ITargetObjectJustEnoughToFireOn
{
  protected GameTime LastDetected = new GameTime();

  public GameTime TimeOfLastReTargeting { get; } = new GameTime();

  public AimPointTypesAllowed AimPointTypesAllowed { get; set; }

  public bool Wiped { get; set; }

  public float Score { get; set; } = 1f;

  public bool PlayerChoice { get; set; }

  /// <summary>
  /// True once the manager has wiped it, when it has no targetable, or when the targetable no
  /// longer exists.
  /// </summary>
  public bool IsNull() => !(!this.Wiped && this.C != null) || !this.C.Exists;

  public Vector3 GetTargetCom() => this.TargetPosition;

  public float GetTimeSinceLastDetected() => (float) this.LastDetected.Since;

  public bool GetTeamProtected() => this.C.GetTeamProtected();

  public ObjectId GetTeam() => this.C.GetTeam();

  /// <summary>
  /// Stamps the re-target time that AITargetManager.Update compares with the card's
  /// MaxTimeBeforeReTargeting.
  /// </summary>
  public void SetAimPoint(IPositionReturn func)
  {
    this.aimPoint = func;
    this.TimeOfLastReTargeting.Now();
  }
}
