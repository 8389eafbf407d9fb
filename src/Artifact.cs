/*
 * Holds one artifact's tuning and turns its level into additions to the static Bonuses totals, and
 * to GameManager's monster count. ApplyEffect adds a level-scaled damage bonus plus up to three
 * effects, the second and master ones only once their unlock levels are reached. UnapplyEffect
 * subtracts exactly the same amounts, so the level must not change between a matching Apply and
 * Unapply. LevelUp wraps that pair around the level increment, charges relics from an exponential
 * cost curve, saves the new level in the game state and notifies ArtifactManager. Localized names
 * and effect texts are looked up by the artifact key.
 */
using UnityEngine;
using System;
using SmartLocalization;

/// <summary>
/// Configured per artifact in the inspector; ArtifactManager registers the component by key and
/// sets its level on purchase or load.
/// </summary>
public class Artifact : MonoBehaviour
{
	public Sprite icon;
	/// <summary>
	/// Starts at 0; ArtifactManager sets it to 1 on purchase or to the saved value on load. Every
	/// bonus formula reads it, so change it only between UnapplyEffect and ApplyEffect, as LevelUp
	/// does.
	/// </summary>
	public int level = 0;
	/// <summary>
	/// Identifies the artifact in state.ArtifactsLevels, in ArtifactManager.artifactByKey and in
	/// the localization keys built by Name and Description, so each artifact needs its own value.
	/// </summary>
	public string key = String.Empty;

	[Header("DAMAGE MULTIPLIER")]
    public float damageBase = 0f;
    public float damageBonusPerLevel = 0f;

	[Header("EFFECTS PRIMARY")]
	public Effect effect = 0;
    /// <summary>
    /// The primary amount is effectAmmount + effectAmmountPerLevel * level, using the full artifact
    /// level.
    /// </summary>
    public float effectAmmount = 0f;
    public float effectAmmountPerLevel = 0f;

	[Header("EFFECTS SECONDARY")]
	public Effect secondEffect = 0;
	public float secondEffectAmmount = 0f;
	public float secondEffectAmmountPerLevel = 0f;

	[Header("EFFECTS MASTER")]
	public Effect masterEffect = 0;
	public float masterEffectAmmount = 0f;
	public float masterEffectAmmountPerLevel = 0f;

	[Header("MAX AMMOUNT PER EFFECT")]
	public float effectMaxAmmount = -1f;
	/// <summary>
	/// Artifact level at which the secondary effect starts; -1 disables it. From that level on, the
	/// effect counts its own level from 1.
	/// </summary>
	public int secondEffectLevel = 5;
	public float secondMaxAmmount = -1f;
	/// <summary>
	/// Artifact level at which the master effect starts; -1 disables it. It is rebased the same way
	/// as the secondary effect.
	/// </summary>
	public int masterLevel = 10;
	public float masterMaxAmmount = -1f;

	[Header("Costs")]
	public int baseCost = 1;
	public float baseCostScale = 1f;
	/// <summary>
	/// Inputs to GetUpgradeCost: baseCost times (remote price scale * baseCostScale) raised to the
	/// power level * expCost.
	/// </summary>
	public float expCost = 1f;

	[Header("Config")]
	public int maxLevel = -1;

    /// <summary>
    /// Adds this artifact's contribution at its current level. Example: damageBase 1,
    /// damageBonusPerLevel 0.5 and level 4 add 3 to AllDamage. Calling it twice without
    /// UnapplyEffect in between counts every bonus twice.
    /// </summary>
    public void ApplyEffect()
    {
        Bonuses.AllDamage += (damageBase + (damageBonusPerLevel * level));
        Apply(effect, effectAmmount, effectAmmountPerLevel, level, effectMaxAmmount);
        // The secondary effect level is rebased: with secondEffectLevel 5 and level 7 it is
        // applied at level 3, and at level 4 it is skipped.
        if (secondEffectLevel != -1 && secondEffectLevel <= level )
        {
            Apply(secondEffect, secondEffectAmmount, secondEffectAmmountPerLevel, level - secondEffectLevel + 1, secondMaxAmmount);
        }
        if (masterLevel != -1 && masterLevel <= level)
        {
            Apply(masterEffect, masterEffectAmmount, masterEffectAmmountPerLevel, level - masterLevel + 1, masterMaxAmmount);
        }
    }
    /// <summary>
    /// Computes one effect's amount and adds it to the matching bonus. The level parameter shadows
    /// the field, so callers pass the rebased level for secondary and master effects.
    /// </summary>
    private void Apply(Effect effect ,float effectAmmount, float effectAmmountPerLevel, int level, float maxAmmount)
    {
        float effectToApply = (effectAmmount + (effectAmmountPerLevel * level));
        // The clamp keeps the sign and caps the size: an amount of 0.3 with a max of 0.25 becomes
        // 0.25, and -0.3 becomes -0.25. A max of exactly -1 turns the cap off.
        if (maxAmmount != -1 && Math.Abs(effectToApply) > maxAmmount)
        {
            effectToApply = maxAmmount * Math.Sign(effectToApply);
        }
        switch (effect)
        {
            case Effect.none:
                break;
            case Effect.lessMonsters:
                // The int cast truncates toward zero, so -1.7 changes the monster count by -1; the
                // UI is then refreshed to show the new count.
                GameManager._instance.monstersToKill += ((int)effectToApply);
                GameManager._instance.UpdateUI();
                break;
            case Effect.priceDiscount:
                Bonuses.AllPurchaseDiscount += effectToApply;
                break;
            case Effect.CriticalChance:
                Bonuses.CriticalChance += effectToApply;
                break;
            case Effect.CriticalDamage:
                Bonuses.CriticalDamage += effectToApply;
                break;
            case Effect.CDReductionSuperHit:
                Bonuses.SuperHitCooldown += effectToApply;
                break;
            case Effect.CDReductionMidas:
                Bonuses.HandOfMidasCooldown += effectToApply;
                break;
            case Effect.CDReductionDamage:
                Bonuses.SelfDamageCooldown += effectToApply;
                break;
            case Effect.CDReductionCritical:
                Bonuses.CriticalCooldown += effectToApply;
                break;
            case Effect.CDReductionClone:
                Bonuses.CloneCooldown += effectToApply;
                break;
            case Effect.CDReductionBattleCry:
                Bonuses.BattleCryCooldown += effectToApply;
                break;
            case Effect.tapDamage:
                Bonuses.TapDamage += effectToApply;
                break;
            case Effect.BossTime:
                Bonuses.BossTimeBonus += effectToApply;
                break;
            case Effect.BossLife:
                Bonuses.BossLifeBonus += effectToApply;
                break;
            case Effect.CloneDuration:
                Bonuses.CloneDuration += effectToApply;
                break;
            case Effect.BattleCryDuration:
                Bonuses.BattleCryDuration += effectToApply;
                break;
            case Effect.CriticalPowerDuration:
                Bonuses.CriticalPowerDuration += effectToApply;
                break;
            case Effect.AllDamage:
                Bonuses.AllDamage += effectToApply;
                break;
            case Effect.DamagePowerDuration:
                Bonuses.DamagePowerDuration += effectToApply;
                break;
            case Effect.MidasPowerDuration:
                Bonuses.MidasPowerDuration += effectToApply;
                break;
            case Effect.SuperHitDamage:
                Bonuses.SuperHitDamage += effectToApply;
                break;
            case Effect.GoblinChance:
                Bonuses.GlobinAppearance += effectToApply;
                break;
            case Effect.GoblinGold:
                Bonuses.GoblinMonsterGoldBonus += effectToApply;
                break;
            case Effect.OnlineGold:
                Bonuses.OnlineGold += effectToApply;
                break;
            case Effect.EnemiesGold:
                Bonuses.MonstersGold += effectToApply;
                break;
            case Effect.HeroRevivalTime:
                Bonuses.HeroDeathTime += effectToApply;
                break;
            case Effect.DiamondRewardForMonsterChance:
                Bonuses.DiamondRewardForMonsterChance += effectToApply;
                break;
            case Effect.KillHeroChance:
                Bonuses.KillHeroChance += effectToApply;
                break;
            // Effect.PrestigeLevel has no case here, so it changes no bonus.
            default:
                break;
        }
    }
    /// <summary>
    /// Mirror of Apply: it recomputes the same clamped amount from the same inputs and subtracts
    /// it, so it cancels an earlier Apply only when the level and tuning are unchanged since then.
    /// </summary>
    private void UnApply(Effect effect, float effectAmmount, float effectAmmountPerLevel, int level, float maxAmmount)
    {
        float effectToApply = effectAmmount + (effectAmmountPerLevel * level);
        if (maxAmmount != -1 && Math.Abs(effectToApply) > maxAmmount)
        {
            effectToApply = maxAmmount * Math.Sign(effectToApply);
        }
        switch (effect)
        {
            case Effect.none:
                break;
            case Effect.lessMonsters:
                // Uses the same truncating cast as Apply, so the count returns to its value before
                // the matching Apply.
                GameManager._instance.monstersToKill -= ((int)effectToApply);
                break;
            case Effect.priceDiscount:
                Bonuses.AllPurchaseDiscount -= effectToApply;
                break;
            case Effect.CriticalChance:
                Bonuses.CriticalChance -= effectToApply;
                break;
            case Effect.CriticalDamage:
                Bonuses.CriticalDamage -= effectToApply;
                break;
            case Effect.CDReductionSuperHit:
                Bonuses.SuperHitCooldown -= effectToApply;
                break;
            case Effect.CDReductionMidas:
                Bonuses.HandOfMidasCooldown -= effectToApply;
                break;
            case Effect.CDReductionDamage:
                Bonuses.SelfDamageCooldown -= effectToApply;
                break;
            case Effect.CDReductionCritical:
                Bonuses.CriticalCooldown -= effectToApply;
                break;
            case Effect.CDReductionClone:
                Bonuses.CloneCooldown -= effectToApply;
                break;
            case Effect.CDReductionBattleCry:
                Bonuses.BattleCryCooldown -= effectToApply;
                break;
            case Effect.tapDamage:
                Bonuses.TapDamage -= effectToApply;
                break;
            case Effect.BossTime:
                Bonuses.BossTimeBonus -= effectToApply;
                break;
            case Effect.BossLife:
                Bonuses.BossLifeBonus -= effectToApply;
                break;
            case Effect.CloneDuration:
                Bonuses.CloneDuration -= effectToApply;
                break;
            case Effect.BattleCryDuration:
                Bonuses.BattleCryDuration -= effectToApply;
                break;
            case Effect.CriticalPowerDuration:
                Bonuses.CriticalPowerDuration -= effectToApply;
                break;
            case Effect.DamagePowerDuration:
                Bonuses.DamagePowerDuration -= effectToApply;
                break;
            case Effect.MidasPowerDuration:
                Bonuses.MidasPowerDuration -= effectToApply;
                break;
            case Effect.SuperHitDamage:
                Bonuses.SuperHitDamage -= effectToApply;
                break;
            case Effect.AllDamage:
                Bonuses.AllDamage -= effectToApply;
                break;
            case Effect.GoblinChance:
                Bonuses.GlobinAppearance -= effectToApply;
                break;
            case Effect.GoblinGold:
                Bonuses.GoblinMonsterGoldBonus -= effectToApply;
                break;
            case Effect.OnlineGold:
                Bonuses.OnlineGold -= effectToApply;
                break;
            case Effect.EnemiesGold:
                Bonuses.MonstersGold -= effectToApply;
                break;
            case Effect.HeroRevivalTime:
                Bonuses.HeroDeathTime -= effectToApply;
                break;
            case Effect.DiamondRewardForMonsterChance:
                Bonuses.DiamondRewardForMonsterChance -= effectToApply;
                break;
            case Effect.KillHeroChance:
                Bonuses.KillHeroChance -= effectToApply;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Removes what ApplyEffect added for the current level, using the same unlock checks and
    /// rebased levels.
    /// </summary>
    public void UnapplyEffect()
    {
        Bonuses.AllDamage -= (damageBase + (damageBonusPerLevel * level));
        UnApply(effect, effectAmmount, effectAmmountPerLevel, level, effectMaxAmmount);
        if (secondEffectLevel != -1 && secondEffectLevel <= level)
        {
            UnApply(secondEffect, secondEffectAmmount, secondEffectAmmountPerLevel, level - secondEffectLevel +1, secondMaxAmmount);
        }
        if (masterLevel != -1 && masterLevel <= level)
        {
            UnApply(masterEffect, masterEffectAmmount, masterEffectAmmountPerLevel, level - masterLevel + 1, masterMaxAmmount);
        }
    }
    /// <summary>
    /// Raises the level by one when relics allow. The order matters: the old level's bonuses are
    /// removed, the level is raised, and then the new level's bonuses are added, so Bonuses never
    /// holds both.
    /// </summary>
    public void LevelUp()
    {
        // -1 disables the level cap.
        if (maxLevel != -1 && level >= maxLevel)
        {
            return;
        }

        GameManager gameManager = GameManager._instance;

        // Both sides are floored, so 7.9 relics afford a cost of 7.2 (7 >= 7) but do not afford
        // 8.0.
        if (Math.Floor(gameManager.relics) >= Math.Floor(GetUpgradeCost()))
        {
            UnapplyEffect();
            level++;
            ApplyEffect();
            // Persists the new level under key; the dictionary indexer adds the entry if it is
            // missing.
            gameManager.state.ArtifactsLevels[key] = level;

            // After the increment, level - 1 is the level priced by the check above, so the logged
            // and charged cost equals the compared one.
            AnalyticsEventLauncher.RelicsUsed(AnalyticsEventLauncher.RelicSink.Level, (int)GetUpgradeCost(level - 1), GameManager._instance.level);

            // Charges the floored cost to match the floored comparison. Because floor(relics) >=
            // floor(cost), the balance left is at least relics - floor(relics), which is never
            // negative.
            gameManager.relics -= Math.Floor(GetUpgradeCost(level - 1));
            // Raises ArtifactManager's LevelUpArtifact_event for listeners.
            ArtifactManager._instance.LevelUpArtifact(this);
        }
    }

    /// <summary>
    /// Cost to go from the current level to the next. Example: baseCost 1, remote scale 1.5,
    /// baseCostScale 1, expCost 1 and level 2 give 1.5^2 = 2.25.
    /// </summary>
    public double GetUpgradeCost()
    {
        return baseCost * Math.Pow(RemoteParameters.GetInstance().artifactPriceScale * baseCostScale, level * expCost);
    }

    /// <summary>
    /// Same formula for an explicit level; LevelUp uses it to price the level it just left.
    /// </summary>
    public double GetUpgradeCost(int level)
    {
        return baseCost * Math.Pow(RemoteParameters.GetInstance().artifactPriceScale * baseCostScale, level * expCost);
    }

    public string Name()
    {
        // Looks up localized text under "ArtifactName." followed by key; Description uses the
        // "ArtifactDescription." prefix the same way.
        return LanguageManager.Instance.GetTextValue("ArtifactName." + key);
    }

    public string Description()
    {
        return LanguageManager.Instance.GetTextValue("ArtifactDescription." + key);
    }

    /// <summary>
    /// Maps an effect to its localized label. PrestigeLevel has text here although Apply ignores
    /// it, while Effect.none and any unlisted value fall through to a fixed error string.
    /// </summary>
    public string GetAnyEffectDescription(Effect e)
    {
        switch (e)
        {
            case Effect.AllDamage:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.AllDamage");
            case Effect.BattleCryDuration:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.BattleCryDuration");
            case Effect.BossLife:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.BossLife");
            case Effect.BossTime:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.BossTime");
            case Effect.CDReductionBattleCry:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CDReductionBattleCry");
            case Effect.CDReductionClone:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CDReductionClone");
            case Effect.CDReductionCritical:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CDReductionCritical");
            case Effect.CDReductionDamage:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CDReductionDamage");
            case Effect.CDReductionMidas:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CDReductionMidas");
            case Effect.CDReductionSuperHit:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CDReductionSuperHit");
            case Effect.CloneDuration:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CloneDuration");
            case Effect.CriticalChance:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CriticalChance");
            case Effect.CriticalDamage:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CriticalDamage");
            case Effect.CriticalPowerDuration:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.CriticalPowerDuration");
            case Effect.DamagePowerDuration:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.DamagePowerDuration");
            case Effect.MidasPowerDuration:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.MidasPowerDuration");
            case Effect.SuperHitDamage:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.SuperHitDamage");
            case Effect.lessMonsters:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.LessMonsters");
            case Effect.priceDiscount:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.PriceDiscount");
            case Effect.tapDamage:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.TapDamage");
            case Effect.GoblinGold:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.GoblinGold");
            case Effect.OnlineGold:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.OnlineGold");
            case Effect.EnemiesGold:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.EnemiesGold");
            case Effect.HeroRevivalTime:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.HeroRevivalTime");
            case Effect.DiamondRewardForMonsterChance:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.DiamondRewardForMonsterChance");
            case Effect.KillHeroChance:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.KillHeroChance");
            case Effect.PrestigeLevel:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.PrestigeLevel");
            case Effect.GoblinChance:
                return LanguageManager.Instance.GetTextValue("Artifact.Effect.GoblinChance");
        }

        return "NONE - ERROR";
    }

    /// <summary>
    /// The primary, secondary and master descriptions all go through GetAnyEffectDescription.
    /// </summary>
    public string GetEffectDescription()
    {
        return GetAnyEffectDescription(effect);
    }

    public string GetSecondaryEffectDescription()
    {
        return GetAnyEffectDescription(secondEffect);
    }

    public string GetMasterEffectDescription()
    {
        return GetAnyEffectDescription(masterEffect);
    }

    /// <summary>
    /// Members without explicit values are numbered from 0 upward in declaration order, and
    /// PrestigeLevel is pinned at 99. Unity stores enum fields by their number, so inserting or
    /// reordering members changes the effect that already configured artifacts refer to.
    /// </summary>
    public enum Effect
    {
        none,
        lessMonsters,
        priceDiscount,
        CriticalChance,
        CriticalDamage,
        CDReductionSuperHit,
        CDReductionClone,
        CDReductionBattleCry,
        CDReductionCritical,
        CDReductionDamage,
        CDReductionMidas,
        tapDamage,
        BossTime,
        BossLife,
        CloneDuration,
        BattleCryDuration,
        CriticalPowerDuration,
        AllDamage,
        DamagePowerDuration,
        MidasPowerDuration,
        SuperHitDamage,
        GoblinChance,
        GoblinGold,
        OnlineGold,
        EnemiesGold,
        HeroRevivalTime,
        DiamondRewardForMonsterChance,
        KillHeroChance,
        PrestigeLevel = 99,
    }
}
