/*
 * Holds shared UI colour constants and a table of label styles, each pairing a font colour with an
 * NGUI effect and effect colour, plus small helpers for dates counted from 1900 and for packing a
 * BitArray into bytes.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


public class LeFontStyle
{
	public Color FontColor;
	public UILabel.Effect Effect;
	public Color EffectColor;
	public override string ToString()
	{
		return string.Format("effect:{0}, fontcolor:{1}, effectcolor:{2}", Effect, FontColor, EffectColor);
	}
}

public class Toolkit
{
		public static Color ColorItemBackgroundWood = new Color(202F/255.0f, 157F/255.0f, 126F/255.0f, 1f);
		public static Color ColorItemBackgroundGrey = new Color(164F/255.0f, 164F/255.0f, 164F/255.0f, 1f);
		public static Color ColorItemBackgroundGreen = new Color(183F/255.0f, 228F/255.0f, 139F/255.0f, 1f);
		public static Color ColorItemLightWood = new Color(1f, 211F/255.0f, 138F/255.0f, 1f);
		public static Color ColorItemLightGrey = new Color(164F/255.0f, 164F/255.0f, 164F/255.0f, 1f);
		public static Color ColorItemLightGreen = new Color(222F/255.0f,240F/255.0f, 130F/255.0f, 1f);
		public static Color OutlineColorWhite = new Color(52F/255.0f, 25F/255.0f, 25F/255.0f, 1f);
		public static Color FontColorWhite = new Color(255F/255.0f, 246F/255.0f, 227F/255.0f, 1f);
		public static Color FontColorWood = new Color(90F/255.0f, 47F/255.0f, 27F/255.0f, 1f);
		/// <summary>
		/// Normal sets no Effect, so it holds the enum's default value.
		/// </summary>
		public static Dictionary<LeFontStyleDefine, LeFontStyle> LeFontStyleSet = new Dictionary<LeFontStyleDefine, LeFontStyle> (){
				{LeFontStyleDefine.OutlineWhite, new LeFontStyle() {FontColor = FontColorWhite, EffectColor = OutlineColorWhite, Effect = UILabel.Effect.Outline}},
				{LeFontStyleDefine.Normal, new LeFontStyle() {FontColor = FontColorWood, EffectColor = Color.white}}
		};

		/// <summary>
		/// The int limits the input to about 24.8 days after 1900-01-01.
		/// </summary>
		public static DateTime GetDataTimeFromMS(int ms){
				DateTime dateTime = new DateTime(1900, 1, 1);
				return dateTime.AddMilliseconds(ms);
		}

		/// <summary>
		/// DateTime.Today is local midnight, so the result counts milliseconds up to the start of
		/// today in the local zone.
		/// </summary>
		public static long GetMsFromTodayDateTime(){
			 DateTime dateTime = new DateTime(1900, 1, 1);
				 return (long)(DateTime.Today - dateTime).TotalMilliseconds;
		}

	/// <summary>
	/// ios špatně handluje bitarray
	/// </summary>
	/// <returns>The array to byte array.</returns>
	/// <param name="bits">Bits.</param>
	public static byte[] BitArrayToByteArray(BitArray bits){
		// Allocates Length/8+1 bytes, so a length that is a multiple of 8 gets one extra zero
		// byte; for example, 16 bits give 3 bytes.
		byte[] ret = new byte[bits.Length/8+1];
		bits.CopyTo(ret,0);
		return ret;
	}
}
