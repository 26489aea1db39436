/*
 * Lets the player draw a physics line with touch or mouse. FixedUpdate polls input and passes it
 * to HandleTouch, which starts a stroke through StartPainting. Each new world point is added to a
 * LineRenderer with a disabled box collider per segment, and a segment whose path crosses a solid
 * collider is refused. EndPainting hands the stroke to WakeUp, which enables the colliders, sets
 * mass from the drawn length and turns on gravity. UseHint rebuilds the line from a zone's path
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LinePainter : MonoBehaviour {
    /// <summary>
    /// Renderer of the current stroke; StartPainting replaces this reference with a new object
    /// without destroying the previous one.
    /// </summary>
    LineRenderer line;
    /// <summary>
    /// Gray preview of a blocked segment, created on demand and destroyed once a point is accepted
    /// or painting ends.
    /// </summary>
    LineRenderer tempLine;
    bool isPainting = false;
    List<Vector3> pointsList;
    bool reportedFirstLine = false;
    bool reportedStartPainting = false;
    //计算墨水用掉了多少
    private float totalLineLength = 0f;
    /// <summary>
    /// Length drawn since the last ink unit was counted; after each conversion it is left below
    /// 0.1.
    /// </summary>
    private float linelengthToInk = 0f;
    private float totalConsumedInk = 0f;

    private ParticleSystem powderSystem;
    /// <summary>
    /// Consecutive samples in which the point was already in the list; once the count passes 10 the
    /// powder stops.
    /// </summary>
    private int stayTimes;

    /// <summary>
    /// int.MinValue means no finger is tracked; mouse drawing never sets it.
    /// </summary>
    private int fingerId = int.MinValue;
    
    void FixedUpdate() {
        // With no touches the mouse button drives drawing. EndPainting returns at once when
        // nothing is being drawn, so calling it on every idle tick is cheap.
        if (Input.touchCount == 0) {
            if (Input.GetMouseButton(0)) {
                HandleTouch(Input.mousePosition);
            } else {
                EndPainting();
            }
            return;
        }
        Touch? fingerTouch = null;
        if (fingerId != int.MinValue) {
            foreach (Touch touch in Input.touches) {
                if (touch.fingerId == fingerId) {
                    fingerTouch = touch;
                    break;
                }
            }
        } else {
            // Only a touch that begins on free space claims the stroke; the first such touch wins
            // and the others are ignored until it ends.
            if (!isPainting) {
                foreach (Touch touch in Input.touches) {
                    Vector3 wp = Camera.main.ScreenToWorldPoint(touch.position);
                    wp.z = 0; //move point to be visible for the camera

                    if (!IsTouchEnded(touch) && StartPainting(wp)) {
                        fingerId = touch.fingerId;
                        fingerTouch = touch;
                        break;
                    }
                }
            }
        }
        if (!fingerTouch.HasValue) {
            if (isPainting) {
                EndPainting();
            }
            return;
        }
        if (IsTouchEnded(fingerTouch.Value)) {
            EndPainting();
        } else {
            HandleTouch(fingerTouch.Value.position);
        }
    }

    private static bool IsTouchEnded(Touch touch) {
        return touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
    }

    private void HandleTouch(Vector3 position) {
        Vector3 wp = Camera.main.ScreenToWorldPoint(position);
        wp.z = 0; //move point to be visible for the camera
        
        // For touches, FixedUpdate has already called StartPainting, so this branch serves the
        // mouse; a failed start drops the point.
        if (!isPainting) {
            StartPainting(wp);
        }
        
        if (isPainting) {
            //为了优化线段，不重复添加同一个点
            if (!pointsList.Contains(wp)) {
                stayTimes = 0;
                
                if (pointsList.Count > 0) {
                    Vector3 lastPos = pointsList.Last();
                    // The stroke's own segment colliders are still disabled, so the linecast only
                    // hits other colliders in the scene.
                    var hits = Physics2D.LinecastAll(lastPos, wp);
                    if (hits.Exists(hit => hit.collider != null && hit.collider.enabled && !hit.collider.isTrigger)) {
                        if (tempLine == null) {
                            Color c = new Color(22/255f, 22/255f, 22/255f, 0.5f);
                            tempLine = new GameObject("TempLine").AddComponent<LineRenderer>();
                            tempLine.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
                            tempLine.positionCount = 2;
                            tempLine.startWidth = 0.1f;
                            tempLine.endWidth = 0.1f;
                            tempLine.startColor = c;
                            tempLine.endColor = c;
                            tempLine.useWorldSpace = false;
                            tempLine.sortingOrder = 4;
                        }
                        // The preview runs from the last accepted point to the pointer and the
                        // point is not added, so the stroke resumes from there once the path
                        // clears.
                        tempLine.SetPositions(new []{lastPos, wp});
                        StopEmitPowder();
                        return;
                    }
                }
                
                if (powderSystem != null) {
                    powderSystem.transform.position = wp;
                }
                StartEmitPowder();
                
                pointsList.Add(wp);
                if (tempLine != null) {
                    Destroy(tempLine.material);
                    Destroy(tempLine.gameObject);
                    tempLine = null;
                }
                line.positionCount = pointsList.Count;
                line.SetPosition(pointsList.Count - 1, pointsList[pointsList.Count - 1]);

                if (pointsList.Count > 1) {
                    // 添加碰撞体, 之所以要把碰撞体放在循环里面添加, 是因为这样海盗船会感知到碰撞体是慢慢的出现的
                    // 但是在碰撞体较长的时候还会出现穿透情况, 主要原因是rigidbody添加了碰撞体后会产生碰撞响应, 导致整个作为一体的rigidbody产生位移
                    AddColliderToLine(pointsList.ElementAt(pointsList.Count - 2), pointsList.ElementAt(pointsList.Count - 1));
                }
            } else {
                stayTimes++;
                if (stayTimes > 10) {
                    StopEmitPowder();
                }
            }
        }
    }

    private void StartEmitPowder() {
        if (powderSystem != null && !powderSystem.isPlaying) {
            powderSystem.Play();
        }
    }

    private void StopEmitPowder() {
        if (powderSystem != null && !powderSystem.isStopped) {
            powderSystem.Stop();
        }
    }


    //判断该点是否与导航栏的区域相交
    private bool IsPointInsideNavBar(Vector3 point) {
        return false;
    }

    //如果当前点存在碰撞体则该位置是不能采墨水的
    private bool IsPointInsideCollider(Vector3 point) {
        // Colliders tagged SensitiveZone do not block a start; any other collider under the point
        // does.
        var cols = Physics2D.OverlapPointAll(point);
        if (cols.Length > 0) {
            return cols.Exists(col => !col.CompareTag("SensitiveZone"));
        }
        return false;
    }

    private bool StartPainting(Vector3 point) {
        if (IsPointInsideCollider(point)) {
            return false;
        }
        if (IsPointInsideNavBar(point)) {
            return false;
        }
        
        Reg.EventDispatcher.DispatchEvent(new AppEvent("show_magnify"));
        Reg.EventDispatcher.DispatchEvent(new AppEvent("start_record"));
            
        Color c = InkColorManager.Instance.LineColor;
        line = new GameObject("Line").AddComponent<LineRenderer>();
        // The object sits at z = 1 and useWorldSpace is off, so points stored with z = 0 render at
        // z = 1.
        line.gameObject.transform.position = new Vector3(0, 0, 1);
        line.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
        line.numCornerVertices = 2;
        line.numCapVertices = 8;
        line.positionCount = 0;
        line.startWidth = 0.1f;
        line.endWidth = 0.1f;
        line.startColor = c;
        line.endColor = c;
        line.sortingOrder = 4;
        line.useWorldSpace = false;
        // 添加刚体
        var rigid = line.gameObject.AddComponent<Rigidbody2D>();
        // With gravity off and the body asleep, the line stays in place while it is drawn; WakeUp
        // later sets gravity to 1.
        rigid.gravityScale = 0;
        rigid.Sleep();
        StartEmitPowder();

        stayTimes = 0;
        pointsList = new List<Vector3>();
        isPainting = true;
        totalLineLength = 0;
        linelengthToInk = 0;

        if (!reportedStartPainting) {
            Reg.OnLevelStartPainting.Invoke();
            reportedStartPainting = true;
        }

        return true;
    }

    private void EndPainting() {
        if (!isPainting) {
            return;
        }
        if (tempLine != null) {
            Destroy(tempLine.material);
            Destroy(tempLine.gameObject);
            tempLine = null;
        }
        if (powderSystem != null) {
            powderSystem.Stop();
        }
        Reg.EventDispatcher.DispatchEvent(new AppEvent("hide_magnify"));
        if (line == null) {
            return;
        }
        // WakeUp runs before add_line, so listeners receive a body whose colliders and gravity are
        // already on.
        WakeUp();
        Reg.EventDispatcher.DispatchEventWith("add_line", GetHeadRigidbody());
        Reg.OnDrawEnded.Invoke();
        fingerId = int.MinValue;
    }

    public void UseHint(SensitiveZone zone, bool wakeUp) {
        // Returns when the zone is missing or destroyed.
        if (!zone) {
            return;
        }
        // With wakeUp true, the current line is kept and the hint line is woken at once; with
        // false, the current line is destroyed and the hint line stays asleep.
        ReplaceCurrentLine(zone.PathCreator, wakeUp);
        zone.DestroySelf();
    }

    // 在终点和起点添加box collider
    private void AddColliderToLine(Vector3 startPos, Vector3 endPos, bool updateInk = true) {
        // Each segment is a disabled child of the line, so it joins the line's Rigidbody2D and
        // stays inert until WakeUp enables it.
        var collider = new GameObject("Segment").AddComponent<BoxCollider2D>();
        collider.transform.parent = line.transform;
        collider.enabled = false;
        //size
        float distance = Vector3.Distance(startPos, endPos);
        collider.size = new Vector3(distance, 0.1f, 0);

        // position
        Vector3 middlePosition = (startPos + endPos) / 2;
        collider.transform.position = middlePosition;

        // rotation
        float rotateAngle = Mathf.Abs(startPos.y - endPos.y) / Mathf.Abs(startPos.x - endPos.x);
        if ((startPos.y < endPos.y && startPos.x > endPos.x) || (endPos.y < startPos.y && endPos.x > startPos.x)) {
            rotateAngle *= -1;
        }

        rotateAngle = 180 / Mathf.PI * (Mathf.Atan(rotateAngle));
        collider.transform.Rotate(0, 0, rotateAngle);
        
        totalLineLength += distance;
        linelengthToInk += distance;
        // Only hand-drawn strokes consume ink. Every full 0.1 of length is one ink unit and the
        // remainder carries over: 0.35 gives 3 units and leaves about 0.05.
        if (updateInk && linelengthToInk > 0.1f) {
            int inkNum = (int)(linelengthToInk / 0.1f);
            linelengthToInk -= inkNum * 0.1f;
            totalConsumedInk += inkNum;
        }
    }

    // 获取线头处的rigidbody
    private Rigidbody2D GetHeadRigidbody() {
        // Segments are children without their own body, so this one body moves the whole line.
        return line.gameObject.GetComponent<Rigidbody2D>();
    }

    // 计算线的质量
    private float CalculateMass(float length) {
        // Mass equals length with a floor of 0.5: a 0.2 stroke weighs 0.5 and a 3.0 stroke weighs
        // 3.
        float mass = length;
        if (length < 0.5f) mass = 0.5f;
        return mass;
    }

    private void ReplaceCurrentLine(PathCreator path, bool autoWakeup) {
        var points = path.pathInfo.CalculateEvenlySpacedPoints(0.2f, 2);
        ReplaceCurrentLine(points, autoWakeup);
    }

    private void ReplaceCurrentLine(Vector2[] points, bool autoWakeup = false) {
        // Fewer than two points cannot form a segment, so the current line is left as it is.
        if (points == null || points.Length < 2) {
            return;
        }
        if (!autoWakeup) {
            // 前一个是物理检测武装后，后一个是自动武装而垮掉的，这里要判断一下， 只有是用户画的才垮掉
            if (line != null) {
                // The material was made with new Material for this line, so it is destroyed
                // separately from the object.
                Destroy(line.material);
                Destroy(line.gameObject);
            }
        }

        Color c = InkColorManager.Instance.LineColor;
        line = new GameObject("Line").AddComponent<LineRenderer>();
        line.gameObject.transform.position = new Vector3(0, 0, 1);
        line.material = new Material(Shader.Find("Mobile/Particles/Alpha Blended"));
        line.numCornerVertices = 2;
        line.numCapVertices = 8;
        line.positionCount = 0;
        line.startWidth = 0.1f;
        line.endWidth = 0.1f;
        line.startColor = c;
        line.endColor = c;
        line.sortingOrder = 4;
        line.useWorldSpace = false;

        totalLineLength = 0; // 用于计算线的质量
        linelengthToInk = 0; // 用于计算墨水的消耗
        var rigid = line.gameObject.AddComponent<Rigidbody2D>();
        rigid.gravityScale = 0;
        rigid.Sleep();

        // Each 2D point gets z = 0, and its segment is added without charging ink.
        line.positionCount = points.Length;
        for (int i = 0; i < points.Length; i++) {
            line.SetPosition(i, points[i]);
            if (i > 0) {
                AddColliderToLine(points[i - 1], points[i], false);
            }
        }

        if (autoWakeup) {
            WakeUp();
        }
    }

    //唤醒当前绘制的线
    private void WakeUp() {
        if (line == null) {
            return;
        }

        // 先开启collider，让它受力影响
        foreach (Transform item in line.gameObject.transform) {
            if (item == null) {
                // 这种情况蛮怪的，线的碰撞箱会莫名其妙消失, 先规避一下吧
                continue;
            }
            var collider = item.gameObject.GetComponent<BoxCollider2D>();
            if (collider) {
                collider.enabled = true;
            }
        }

        // 判断绘画是否为空, 设置线的质量
        var rigidbody = line.GetComponent<Rigidbody2D>();
        if (rigidbody) {
            // 根据线的长度设置质量
            rigidbody.mass = CalculateMass(totalLineLength);
        }

        isPainting = false;

        // 清空长度
        totalLineLength = 0;
        linelengthToInk = 0;

        if (!reportedFirstLine) {
            reportedFirstLine = true;
            Reg.OnGameStartDrawing.Invoke();
        }

        Rigidbody2D lineHead = GetHeadRigidbody();
        // Gravity is switched on last, after the colliders and mass are set, so the line falls as
        // one body.
        lineHead.gravityScale = 1;
        Reg.OnStickGuideStop.Invoke();
    }
}
