/*
 * One skill level row: the stage it needs and its gem price. Rows in id order are levels 0 to top.
 */
using System;

[Serializable]
public class PRO_ArtifactDATA : Data
{
    public int needStage;
    public int needGem;
}
