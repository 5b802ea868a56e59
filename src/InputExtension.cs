using System;
using UnityEngine;

//doc
// Расширение класса Input. 
// Следует вызывать InputExtension.GetButton вместо Input.GetButton. 
// Делает небольшое дополнение - если buttonName оканчивается на '+' или '-' - ищет аналоговую ось с именем 
// "buttonName, а все символы после '+' или '-' отрезаются" и возвращает ответ обработки этой оси типа:
// 
// если название кнопки - "Fire1" - будет как обычно вызван Input.GetButton("Fire1")
// 
// если название кнопки - "Horizontal+" - будет вызван Input.GetAxis("Horizontal")
// и оставлены значения > 0
// 
// если название кнопки - "Vertical-" - будет вызван Input.GetAxis("Vertical")
// и оставлены значения < 0
// 
// Полезно когда хочешь одновременно писать управление для клавиатуры и для геймпада.
// Заменить так:
// 
//	Input.GetButton("Fire1") 
// на 
//	InputExtension.GetButton("Fire1")
// 
// и добавить в настройках Input Manager аналоговую ось Fire1
//код

public static class InputExtension
{
    /// <summary>
    /// A name ending in + or - reads the axis without that last character, keeping only positive or
    /// only negative values. For example, "Horizontal+" is true when GetAxis("Horizontal") &gt; 0.
    /// </summary>
    public static bool GetButton(string buttonName)
    {
        // An empty or null name is treated as not pressed instead of throwing.
        if (String.IsNullOrEmpty(buttonName)) return false;

        switch (buttonName[buttonName.Length - 1])
        {
            case '+':
                return Input.GetAxis(buttonName.Substring(0, buttonName.Length - 1)) > 0;
            case '-':
                return Input.GetAxis(buttonName.Substring(0, buttonName.Length - 1)) < 0;
            default:
                return Input.GetButton(buttonName);
        }
    }

    /// <summary>
    /// Inserts the player suffix before the sign: "Horizontal+" with group 2 becomes
    /// "Horizontal_p2+". Replace changes every '+' in the name, not only the last one.
    /// </summary>
    public static string addPlayerPostfix(string buttonName, int groupId)
    {
        switch (buttonName[buttonName.Length - 1])
        {
            case '+':
                return buttonName.Replace("+", "_p" + groupId + "+");
            case '-':
                return buttonName.Replace("-", "_p" + groupId + "-");
            default:
                return buttonName + "_p" + groupId;
        }

    }
}
