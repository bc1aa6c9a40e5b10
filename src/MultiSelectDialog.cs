/*
 * Common dialog with a second body label and a count selector.
 */
using UnityEngine;
using Net;

public class MultiSelectDialog : CommonDialogBase
{
    public UILabel bodyLabel2nd;
    public MultiSelectCounter multiSelectCounter;
}
