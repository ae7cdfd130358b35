namespace FenriNex
{
    /// <summary>
    /// Undefine = 0 is the default of an unset field. Each description attribute gives the display
    /// text for its value, and the numbers are explicit, so stored data depends on them.
    /// </summary>
    public enum FightEffectType
    {
        ///<summary>
        /// 未定义
        ///</summary>
        [GameFramework.EnumDescription("未定义")]
        Undefine = 0,

        /// <summary>
        /// 护盾效果
        /// </summary>
        [GameFramework.EnumDescription("护盾")]
        Shield=1,

        /// <summary>
        /// 减速效果
        /// </summary>
        [GameFramework.EnumDescription("减速")]
        Slow=2,

        /// <summary>
        /// 攻击距离
        /// </summary>
        [GameFramework.EnumDescription("攻击距离")]
        AttackDistance = 3,

        /// <summary>
        /// 血量恢复
        /// </summary>
        [GameFramework.EnumDescription("血量恢复")]
        RecoveryHP = 4,

        /// <summary>
        /// 回复伤害
        /// </summary>
        [GameFramework.EnumDescription("回复伤害")]
        DamageBackBuff = 5,

        /// <summary>
        /// 单限伤害2倍
        /// </summary>
        [GameFramework.EnumDescription("单限伤害2倍")]
        DamageScreen=6,

        /// <summary>
        /// 全屏Boss伤害2倍
        /// </summary>
        [GameFramework.EnumDescription("全屏Boss伤害2倍")]
        DamageOneSide = 7,

        /// <summary>
        /// 全屏伤害
        /// </summary>
        [GameFramework.EnumDescription("全屏伤害")]
        Damage = 8,

        /// <summary>
        /// 生命吸取 BUFF
        /// </summary>
        [GameFramework.EnumDescription("生命吸取buff")]
        SuckHpBuff = 9,

        /// <summary>
        /// 回复伤害
        /// </summary>
        [GameFramework.EnumDescription("回复伤害")]
        DamageBackAttack = 10,

        /// <summary>
        /// 增加道具使用次数
        /// </summary>
        [GameFramework.EnumDescription("增加道具使用次数")]
        AddWeaponUseCount = 11,

        /// <summary>
        /// 推力
        /// </summary>
        [GameFramework.EnumDescription("推力")]
        AttackForce = 12,
    }
}
