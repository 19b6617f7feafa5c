/*
 * Draws a top-down radar with Unity's immediate-mode GUI. Each OnGUI call first animates the radar
 * diameter according to the selected action, then places the radar on screen and draws its
 * background. For every enabled blip group it then finds objects by tag and plots, through
 * drawBlip, the ones near the local player's height. Settings and per-call state such as current
 * size, center and rotation live in the shared _TwoDimentionalRadar object, and drawBlip relies on
 * OnGUI having set RadarCenter and RadarWidth first. Each group's HoldingPosition array keeps the
 * last on-radar screen position of each tagged object, so AlwaysShow groups can still draw objects
 * that have left range.
 */
using UnityEngine;
using DaiMangou;
using System.Linq;
using Pathfinding.RVO;
using System.Collections.Generic;
using DaiMangou.Editor;

[AddComponentMenu("DaiMangou/Radar")]
public class _2DRadar : MonoBehaviour
{
    /// <summary>
    /// Blip groups, each with a tag, icon, size, Active and AlwaysShow flags, and a HoldingPosition
    /// array with one slot per object found under that tag.
    /// </summary>
    [HideInInspector]
    public List<TwoDimentionalRadarBlips> _RadarBlips = new List<TwoDimentionalRadarBlips>();
    /// <summary>
    /// Holds the radar settings and the state carried between OnGUI calls.
    /// </summary>
    [HideInInspector]
    public TwoDimentionalRadar _TwoDimentionalRadar = new TwoDimentionalRadar();
    
    void OnGUI ()
    {
        // With UseScreenRes, the smaller screen side divided by ScaleFactor is added to the
        // diameter; on a 1920x1080 screen with ScaleFactor 4, 1080 / 4 gives 270.
        if (_TwoDimentionalRadar.UseScreenRes) {_TwoDimentionalRadar.ExtraDimention = Screen.width > Screen.height ? Screen.height / _TwoDimentionalRadar.ScaleFactor : Screen.width / _TwoDimentionalRadar.ScaleFactor;} else {_TwoDimentionalRadar.ExtraDimention = 0;}
        #region actions
        #region Fade
        switch (_TwoDimentionalRadar.action)
        {
            case RadarAction.Fade:
                // Fade only passes visibility to the fader; the diameter snaps to full size on the
                // next line.
                if(_TwoDimentionalRadar.ShowRadar){_TwoDimentionalRadar.fade.FadeGUI(true);}else{_TwoDimentionalRadar.fade.FadeGUI(false);}
                _TwoDimentionalRadar.CurrentDiameter = _TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention;
                break;
            #endregion Fade
            #region Grow
            case RadarAction.Grow:
                // Lerping by smoothDeltaTime * 2 on every call moves the diameter a fraction of
                // the remaining gap, so it eases toward the full size and back toward zero when
                // hidden.
                if(_TwoDimentionalRadar.ShowRadar && _TwoDimentionalRadar.CurrentDiameter != _TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention) {_TwoDimentionalRadar.CurrentDiameter = Mathf.Lerp(_TwoDimentionalRadar.CurrentDiameter, _TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention, Time.smoothDeltaTime * 2);}
                if(_TwoDimentionalRadar.CurrentDiameter > 0.0f && !_TwoDimentionalRadar.ShowRadar){_TwoDimentionalRadar.CurrentDiameter = Mathf.Lerp(_TwoDimentionalRadar.CurrentDiameter, 0.0f, Time.smoothDeltaTime * 2);}
                if(Mathf.Abs(_TwoDimentionalRadar.CurrentDiameter) <= 0.0f) {_TwoDimentionalRadar.CurrentDiameter = 0;}
                break;
            #endregion Grow
            #region Bounce
            case RadarAction.Bounce:
                if(_TwoDimentionalRadar.ShowRadar) {
                    _TwoDimentionalRadar.CurrentDiameter = _TwoDimentionalRadar.bounce.Bounce(_TwoDimentionalRadar.CurrentDiameter, _TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention, Time.smoothDeltaTime * 6, false);
                }else {
                    // When hidden, Bounce is called with zero sizes and the true flag, and its
                    // result becomes the diameter.
                    _TwoDimentionalRadar.CurrentDiameter = _TwoDimentionalRadar.bounce.Bounce(0.0f, 0.0f, 0, true);
                }
                break;
            #endregion Bounce
            #region Off
            case RadarAction.Off:
                // Without an action, the size switches between full and zero at once.
                _TwoDimentionalRadar.CurrentDiameter = _TwoDimentionalRadar.ShowRadar ? _TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention : 0.0f;
                break;
                #endregion Off
        }
        #endregion actions

        _TwoDimentionalRadar.RadarWidth = _TwoDimentionalRadar.CurrentDiameter;
        _TwoDimentionalRadar.RadarHeight = _TwoDimentionalRadar.CurrentDiameter;
        // Below half a pixel the radar counts as closed, and nothing, including blips, is drawn.
        if (_TwoDimentionalRadar.CurrentDiameter > 0.5f)
        {
            if(!_TwoDimentionalRadar.CenterObject)
            {
                // Prefers the local player's camera; the tag lookup is used only when no local
                // player exists.
                if(PlayerScript.LocalPlayerScript)
                {_TwoDimentionalRadar.CenterObject = PlayerScript.LocalPlayerScript.PlayerCamera;}
                else
                {_TwoDimentionalRadar.CenterObject = GameObject.FindGameObjectWithTag(_TwoDimentionalRadar.PlayerTag);}
            }
            // With nothing to center on yet, nothing is drawn; the lookup is tried again next call.
            if(!_TwoDimentionalRadar.CenterObject) {return;}
            #region RadarPositioning
            switch (_TwoDimentionalRadar.radarPositioning)
            {
                case RadarPositioning.Free:
                    _TwoDimentionalRadar.RadarRect.size = new Vector2(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                    // The center comes from the full target diameter, not the current one, so it
                    // stays fixed while the drawn size animates.
                    _TwoDimentionalRadar.RadarCenter = _TwoDimentionalRadar.RadarRect.position + new Vector2(_TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention, _TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention)/2;
                    break;
                case RadarPositioning.Within_Boundaries:
                    switch (_TwoDimentionalRadar.snapPosition)
                    {
                        case SnapPosition.Upper_Left:
                            // Each snap option rebuilds the rect at the current width and height,
                            // so the radar stays anchored to that screen edge or center while it
                            // grows.
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToUpperLeft(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Upper_Right:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToUpperRight(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Lower_Left:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToLowerLeft(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Lower_Right:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToLowerRight(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Center:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToCenter(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Center_Left:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToCenterLeft(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Center_Right:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToCenterRight(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Center_Top:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToCenterTop(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                        case SnapPosition.Center_Bottom:
                            _TwoDimentionalRadar.RadarRect = PublicVariables.ScreenRect.ToCenterBottom(_TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
                            break;
                    }
                    // The center is taken from the snapped rect, so it moves with the rect as the
                    // size changes.
                    _TwoDimentionalRadar.RadarCenter = _TwoDimentionalRadar.RadarRect.position + _TwoDimentionalRadar.RadarRect.size/2;
                    break;
            }
            #endregion RadarPositioning
            #region BuildRadar
            Rect RadarBoundaries = new Rect(_TwoDimentionalRadar.RadarCenter.x-_TwoDimentionalRadar.RadarWidth/2, _TwoDimentionalRadar.RadarCenter.y-_TwoDimentionalRadar.RadarHeight/2, _TwoDimentionalRadar.RadarWidth, _TwoDimentionalRadar.RadarHeight);
            // The background is drawn before any rotation is applied, so it never turns.
            GUI.DrawTexture(RadarBoundaries, _TwoDimentionalRadar.RadarTexture.texture);
            Rect PlayerBlip = new Rect(_TwoDimentionalRadar.RadarCenter.x-_TwoDimentionalRadar.playerBlipSize/2, _TwoDimentionalRadar.RadarCenter.y-_TwoDimentionalRadar.playerBlipSize/2, _TwoDimentionalRadar.playerBlipSize, _TwoDimentionalRadar.playerBlipSize);
            // The rotation sign depends on whether the center object's z angle is under 180. rY
            // and pivotPointY used here were stored on the previous call (see the assignments
            // after these rotations), so the turn lags by one call.
            GUIUtility.RotateAroundPivot(_TwoDimentionalRadar.CenterObject.transform.eulerAngles.z < 180 ? (float)_TwoDimentionalRadar.rY + _TwoDimentionalRadar.trackingVal : -_TwoDimentionalRadar.rY + _TwoDimentionalRadar.trackingVal, _TwoDimentionalRadar.pivotPointY);
            if(_TwoDimentionalRadar.OptionalTexture != null) {GUI.DrawTexture(RadarBoundaries, _TwoDimentionalRadar.OptionalTexture.texture);}
            // Undoes the rotation used for the optional overlay.
            GUIUtility.RotateAroundPivot(_TwoDimentionalRadar.CenterObject.transform.eulerAngles.z < 180 ? -_TwoDimentionalRadar.rY - _TwoDimentionalRadar.trackingVal : (float)_TwoDimentionalRadar.rY - _TwoDimentionalRadar.trackingVal, _TwoDimentionalRadar.pivotPointY);
            // Applies the rotation again, so every blip below is drawn in the turned frame.
            GUIUtility.RotateAroundPivot(_TwoDimentionalRadar.CenterObject.transform.eulerAngles.z < 180 ? (float)_TwoDimentionalRadar.rY + _TwoDimentionalRadar.trackingVal : -_TwoDimentionalRadar.rY + _TwoDimentionalRadar.trackingVal, _TwoDimentionalRadar.pivotPointY);
            _TwoDimentionalRadar.rY = -_TwoDimentionalRadar.CenterObject.transform.eulerAngles.y;
            _TwoDimentionalRadar.pivotPointY = new Vector2(_TwoDimentionalRadar.RadarCenter.x, _TwoDimentionalRadar.RadarCenter.y);
            
            // Pairs each group with its index, because drawBlip writes into that group's
            // HoldingPosition.
            foreach(var i in (_RadarBlips).Select((x, i) => new { Value = x, Index = i }))
            {
                // The tag search runs on every OnGUI call for each group, whether or not the group
                // is active.
                GameObject[] _RadarBlip = GameObject.FindGameObjectsWithTag(i.Value.Tag);
                try{
                if(i.Value.Active && _TwoDimentionalRadar.RadarBlipsActive)
                {
                    foreach(var j in (_RadarBlip).Select((x, j) => new { Value = x, Index = j }))
                    {
                        // Only objects within 6 units above or below the local player's y position
                        // are plotted.
                        if(j.Value.transform.position.y >= PlayerScript.LocalPlayerScript.transform.position.y - 6)
                        {
                        if(j.Value.transform.position.y <= PlayerScript.LocalPlayerScript.transform.position.y + 6)
                            {drawBlip(j.Value, i.Value.icon, i.Value.BlipSize, i.Index, j.Index);}
                        }
                    }
                }
                }catch{}
                // When the number of tagged objects changes, the array is recreated at the new
                // length. If an index was out of range during drawing, the exception is caught
                // above, and the resize still happens, so the next call has one slot per object.
                if(_RadarBlip.Count() != (_RadarBlips).ElementAt(i.Index).HoldingPosition.Length){(_RadarBlips).ElementAt(i.Index).HoldingPosition = new Vector2[_RadarBlip.Length];}
            }
            // Undoes the blip rotation, so the center icon is drawn upright.
            GUIUtility.RotateAroundPivot(_TwoDimentionalRadar.CenterObject.transform.eulerAngles.z < 180 ? -_TwoDimentionalRadar.rY - _TwoDimentionalRadar.trackingVal : (float)_TwoDimentionalRadar.rY - _TwoDimentionalRadar.trackingVal, _TwoDimentionalRadar.pivotPointY);
            if(_TwoDimentionalRadar.RadarCenterActive && _TwoDimentionalRadar.RadarCenterTexture) { GUI.DrawTexture(PlayerBlip, _TwoDimentionalRadar.RadarCenterTexture.texture);}
            #endregion BuildRadar
        }
    }
    /// <summary>
    /// Plots one object relative to the center object on the x/z plane, scaled by RadarZoom. An
    /// object east of the center has a negative relativeX and is drawn to the right; one north of
    /// it has a negative relativeZ and is drawn higher, because GUI y grows downward.
    /// </summary>
    void drawBlip(GameObject go, Sprite blipTexture, float BlipSize, int RadarBlipPoz, int IndividualBlipPosition)
    {
        Vector3 A = _TwoDimentionalRadar.CenterObject.transform.position;
        Vector3 B = go.transform.position;
        float distAB = Vector3.Distance(A, B);
        float relativeX = A.x - B.x;
        float relativeZ = A.z - B.z;
        relativeX *= _TwoDimentionalRadar.RadarZoom;
        relativeZ *= _TwoDimentionalRadar.RadarZoom;
        // Radar radius in world units, less a 5-pixel margin; for example, width 205 at zoom 2
        // gives (200 * 0.5) / 2 = 50, and an object 10 units east then sits 20 pixels right of
        // center.
        float checkZone = (_TwoDimentionalRadar.RadarWidth-5) * 0.5f / _TwoDimentionalRadar.RadarZoom;
        if (distAB < checkZone)
        {GUI.DrawTexture(new Rect(_TwoDimentionalRadar.RadarCenter.x - relativeX - BlipSize / 2, _TwoDimentionalRadar.RadarCenter.y + relativeZ - BlipSize / 2, BlipSize, BlipSize), blipTexture.texture);
        (_RadarBlips).ElementAt(RadarBlipPoz).HoldingPosition[IndividualBlipPosition] = new Vector2(_TwoDimentionalRadar.RadarCenter.x - relativeX - BlipSize / 2, _TwoDimentionalRadar.RadarCenter.y + relativeZ - BlipSize / 2);}
        else{
        // Out of range, an AlwaysShow blip is redrawn at its last stored position, but only while
        // the radar is shown and within 5 pixels of full size.
        if((_RadarBlips).ElementAt(RadarBlipPoz).AlwaysShow && _TwoDimentionalRadar.CurrentDiameter > _TwoDimentionalRadar.RadarDiameter + _TwoDimentionalRadar.ExtraDimention - 5 && _TwoDimentionalRadar.ShowRadar)
        {
            GUI.DrawTexture(new Rect((_RadarBlips).ElementAt(RadarBlipPoz).HoldingPosition.ElementAt(IndividualBlipPosition).x, (_RadarBlips).ElementAt(RadarBlipPoz).HoldingPosition.ElementAt(IndividualBlipPosition).y, BlipSize, BlipSize), blipTexture.texture);
        }}
        if((_RadarBlips).ElementAt(RadarBlipPoz).AlwaysShow)
        {
        if((_RadarBlips).ElementAt(RadarBlipPoz).HoldingPosition[IndividualBlipPosition].x > checkZone + A.x && (_RadarBlips).ElementAt(RadarBlipPoz).HoldingPosition[IndividualBlipPosition].y > checkZone + A.z){distAB = 0;}
        }
    }
}
