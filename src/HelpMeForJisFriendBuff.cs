/*
 * Defines an attack buff whose name, text and multiplier depend on isFriend: 1.15 times ATK when
 * true and 1.3 times ATK when false. Either way it lasts two turns from startRound.
 */
using UnityEngine;
using UnityEngine.EventSystems;


public class HelpMeForJisFriendBuff : SimplePropertyBuff
{
    public HelpMeForJisFriendBuff(int startRound, bool isFriend) : base(
        isFriend ? "基斯——救救我" : "基斯——鼓舞",
        isFriend ? "使队友攻击力增加15%，持续两回合" : "使队友攻击力增加30%，持续两回合",
        (input) =>
        {
            (EntityProperty buffed, ExtraEntityProperty extra) = input;
            if (isFriend)
            {
                // Example: an ATK of 200 becomes 230 here and 260 in the other branch; the ulong
                // cast truncates any fraction.
                buffed.ATK = (ulong)(buffed.ATK * 1.15f);
            }
            else
            {
                buffed.ATK = (ulong)(buffed.ATK * 1.3f);
            }
            return (buffed, input.Item2);
        },
        BuffTag.BUFF,
        new TurnDuration(startRound, 2))
    {}
}
