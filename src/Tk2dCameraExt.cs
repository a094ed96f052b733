/*
 * Derives a tk2d camera's override resolution and on-screen extents from its native and target
 * resolutions. Both helpers first line the native axes up with the screen orientation, then keep
 * the fitted axis and scale the other one by native over target along that axis.
 */
using UnityEngine;

public static class tk2dCameraExt {
	public static Vector2 GetOverrideResolution(this tk2dCamera cam) {
		Vector2 result = Vector2.zero;
		// In portrait the native axes are swapped when the native resolution is wider than tall.
		if(Screen.orientation == ScreenOrientation.Portrait && cam.NativeResolution.x > cam.NativeResolution.y) {
			result = new Vector2(cam.NativeResolution.y, cam.NativeResolution.x);
		} else {
			result = cam.NativeResolution;
		}
		// Modes other than FitWidth and FitHeight return the oriented native resolution unchanged.
		switch(cam.CurrentResolutionOverride.autoScaleMode) {
			case tk2dCameraResolutionOverride.AutoScaleMode.FitWidth:
				// Example: native 640x1136 in portrait stays unswapped; with target 320x480,
				// widthScale is 2, so y becomes 960 and the result is 640x960.
				float widthScale = result.x / cam.TargetResolution.x;
				result.y = cam.TargetResolution.y * widthScale;
				break;
			case tk2dCameraResolutionOverride.AutoScaleMode.FitHeight:
				float heightScale = result.y / cam.TargetResolution.y;
				result.x = cam.TargetResolution.x * heightScale;
				break;
		}
		return result;
	}

	public static Vector2 GetOverrideExtents(this tk2dCamera cam) {
		if(cam.forceResolutionInEditor) {
			return new Vector2(cam.ScreenExtents.width, cam.ScreenExtents.height);
		}
		// Stays zero for modes other than FitWidth and FitHeight.
		Vector2 result = Vector2.zero;
		// The oriented resolution only feeds the scale ratio; the extents themselves come from
		// NativeScreenExtents.
		Vector2 screenResolution = cam.NativeResolution;
		if(Screen.orientation == ScreenOrientation.Portrait) {
			// Swap only when the native axes disagree with the orientation.
			if(cam.NativeResolution.x > cam.NativeResolution.y) {
				screenResolution = new Vector2(cam.NativeResolution.y, cam.NativeResolution.x);
			}
		} else if(cam.NativeResolution.y > cam.NativeResolution.x) {
			screenResolution = new Vector2(cam.NativeResolution.y, cam.NativeResolution.x);
		}
		switch(cam.CurrentResolutionOverride.autoScaleMode) {
			case tk2dCameraResolutionOverride.AutoScaleMode.FitWidth:
				float widthScale = screenResolution.x / cam.TargetResolution.x;
				result.x = cam.NativeScreenExtents.width;
				result.y = cam.NativeScreenExtents.height * widthScale;
				break;
			case tk2dCameraResolutionOverride.AutoScaleMode.FitHeight:
				float heightScale = screenResolution.y / cam.TargetResolution.y;
				result.x = cam.NativeScreenExtents.width * heightScale;
				result.y = cam.NativeScreenExtents.height;
				break;
		}
		return result;
	}
}
