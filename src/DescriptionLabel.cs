/*
 * Description label component that adds no members to LanguageUtil.
 */
using UnityEngine;

public class DescriptionLabel : LanguageUtil
{
}
