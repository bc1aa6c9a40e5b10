/*
 * A component with no members beyond those it inherits from LanguageUtil.
 */
using UnityEngine;

public class CommonUIObject : LanguageUtil
{



}
