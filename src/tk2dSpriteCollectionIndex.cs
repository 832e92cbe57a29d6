/*
 * Serializable record of a tk2d sprite collection: name, GUIDs, sprite names, texture GUIDs and
 * version.
 */
using System;

[Serializable]
public class tk2dSpriteCollectionIndex
{
	public string name;
	public string spriteCollectionGUID;
	public string spriteCollectionDataGUID;
	public string[] spriteNames;
	public string[] spriteTextureGUIDs;
	public int version;
}
