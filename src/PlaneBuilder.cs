/*
 * Describes a plane as five part ids (body, tail, engine, engine cover, wings) and takes its stats
 * from the shop item of each part. Each Set method stores its id and copies one stat from
 * ShopItemsController; the body also supplies the cabin id. When the item is missing, or its value
 * is not positive or not set, the previous value is kept. The five ids can be written and read
 * back in three forms: the full ids joined by "~", their numeric suffixes joined by "~", or an int
 * with two decimal digits per part. Every decode goes through the same setters. Instances come
 * from Default, Random or CreateFromStringData.
 */
using UnityEngine;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using Random = UnityEngine.Random;


public class PlaneBuilder
{
	/// <summary>
	/// Every coefficient starts at 1 before the default parts are applied, so a stat the default
	/// item leaves unset stays at 1.
	/// </summary>
	private PlaneBuilder()
	{
		this.health = 1f;
		this.speedCoeff = 1f;
		this.angSpeedCoeff = 1f;
		this.ammoCoeff = 1;
		this.shootSpeed = 1;
		SetBody ("body_01");
		SetTail ("tail_01");
		SetEngine("engine_01");
		SetEngineCover ("engineCover_01");
		SetWings ("wings_01");
	}

	public float health 
    { 
        get; 
        private set; 
    }
    public float speedCoeff { get; private set; }
    public float angSpeedCoeff { get; private set; }
    public float ammoCoeff { get; private set; }
    public float shootSpeed { get; private set; }

    public string bodyId { get; private set; }
    public string tailId { get; private set; }
    public string engineId { get; private set; }
    public string engineCoverId { get; private set; }
    public string wingsId { get; private set; }
    public string cabinId { get; private set; }

    /// <summary>
    /// Health is read only from the body's shop item, and only when that item exists and its health
    /// is positive.
    /// </summary>
    private void UpdateHealthBy(string itemId)
    {
        var ci = ShopItemsController.instance.GetItemById(itemId);
        if (ci != null && ci.health > 0)
        {
            // The latest body sets the health, lower or higher than the one before.
            this.health = ci.health;
        }
    }

    /// <summary>
    /// Same rule as UpdateHealthBy: if the item is missing or its coefficient is not positive, the
    /// current value stays, so it may still come from the previous engine or from the constructor's
    /// 1.
    /// </summary>
    private void UpdateSpeedBy(string itemId)
    {
        var ci = ShopItemsController.instance.GetItemById(itemId);
        if (ci != null && ci.speedCoeffitient > 0)
        {
            this.speedCoeff = ci.speedCoeffitient;
        }
    }

    /// <summary>
    /// The cabin is never chosen on its own: it follows the body item and is absent from every
    /// serialized form.
    /// </summary>
    private void UpdateCabinBy(string itemId)
    {
        var ci = ShopItemsController.instance.GetItemById(itemId);
        if (ci != null && ci.cabinId != String.Empty)
        {
            this.cabinId = ci.cabinId;
        }
    }

    private void UpdateAngSpeedBy(string itemId)
    {
        var ci = ShopItemsController.instance.GetItemById(itemId);
        if (ci != null && ci.angSpeedCoeffitient > 0)
        {
            this.angSpeedCoeff = ci.angSpeedCoeffitient;
        }
    }

    private void UpdateAmmoBy(string itemId)
    {
        var ci = ShopItemsController.instance.GetItemById(itemId);
        if (ci != null && ci.ammoCoeffitient > 0)
        {
            this.ammoCoeff = ci.ammoCoeffitient;
        }
    }

    private void UpdateShootSpeedBy(string itemId)
    {
        var ci = ShopItemsController.instance.GetItemById(itemId);
        if (ci != null && ci.shootSpeedCoeffitient > 0)
        {
            this.shootSpeed = ci.shootSpeedCoeffitient;
        }
    }

    /// <summary>
    /// The body sets two values, the cabin id and health; each returns this so calls can be
    /// chained.
    /// </summary>
    public PlaneBuilder SetBody(string bodyId)
    {
        this.bodyId = bodyId;
        UpdateCabinBy(bodyId);
        UpdateHealthBy(this.bodyId);
        return this;
    }

    public PlaneBuilder SetTail(string tailId)
    {
        this.tailId = tailId;
        UpdateAngSpeedBy(this.tailId);
        return this;
    }

    public PlaneBuilder SetEngine(string engineId)
    {
        this.engineId = engineId;
        UpdateSpeedBy(this.engineId);
        return this;
    }

    public PlaneBuilder SetEngineCover(string engineCoverId)
    {
        this.engineCoverId = engineCoverId;
        UpdateShootSpeedBy(this.engineCoverId);
        return this;
    }

    public PlaneBuilder SetWings(string wingsId)
    {
        this.wingsId = wingsId;
        UpdateAmmoBy(this.wingsId);
        return this;
    }

    /// <summary>
    /// For a Default builder this gives "body_01~tail_01~engine_01~engineCover_01~wings_01";
    /// cabinId is not included.
    /// </summary>
    public string GetStringData()
    {
        return String.Join("~", new string[] { bodyId, tailId, engineId, engineCoverId, wingsId });
    }

    public string GetShortStringData()
    {
        var sb = new StringBuilder();
        string[] ids = new string[] { bodyId, tailId, engineId, engineCoverId, wingsId };
        foreach (var id in ids)
        {
            // Keeps the text after the first underscore, e.g. "engineCover_03" gives "03", so
            // Default yields "01~01~01~01~01".
            sb.Append(id.Split('_')[1]);
            sb.Append('~');
        }

        // Drops the trailing "~" left by the last loop pass.
        sb.Remove(sb.Length - 1, 1);
        return sb.ToString();
    }

    /// <summary>
    /// Packs the suffixes two decimal digits each, with the body in the highest digits. Suffixes
    /// 01,02,03,04,05 go 1, 102, 10203, 1020304, then 102030405. A suffix above 99 spills into the
    /// digits of the part before it.
    /// </summary>
    public int GetIntData()
    {
        int result = 0;
        string[] ids = new string[] { bodyId, tailId, engineId, engineCoverId, wingsId };
        for (int i = 0; i < ids.Length; i++)
        {
            result += Convert.ToInt32(ids[i].Split('_')[1]);
            if (i < ids.Length - 1) result *= 100;
        }

        return result;
    }

    /// <summary>
    /// Decodes in the reverse order of GetIntData, peeling the lowest two digits first. 102030405
    /// gives wings_05, engineCover_04, engine_03, tail_02, body_01. "00" formatting restores the
    /// leading zero.
    /// </summary>
    public void SetIntData(int data)
    {
        SetWings("wings_" + (data % 100).ToString("00"));
        data /= 100;
        SetEngineCover("engineCover_" + (data % 100).ToString("00"));
        data /= 100;
        SetEngine("engine_" + (data % 100).ToString("00"));
        data /= 100;
        SetTail("tail_" + (data % 100).ToString("00"));
        data /= 100;
        SetBody("body_" + (data % 100).ToString("00"));
    }

    /// <summary>
    /// An empty string leaves the current parts. Otherwise it expects at least five "~" fields, and
    /// each one gets its part prefix added back.
    /// </summary>
    public void SetShortStringData(string data)
    {
        if (data == String.Empty)
        {
            return;
        }
        
        string[] ids = data.Split('~');
        SetBody("body_" + ids[0]);
        SetTail("tail_" + ids[1]);
        SetEngine("engine_" + ids[2]);
        SetEngineCover("engineCover_" + ids[3]);
        SetWings("wings_" + ids[4]);
    }

    public void SetStringData(string data)
    {
        if (data == String.Empty)
        {
            return;
        }

        string[] ids = data.Split('~');
        SetBody(ids[0]);
        SetTail(ids[1]);
        SetEngine(ids[2]);
        SetEngineCover(ids[3]);
        SetWings(ids[4]);
    }

    /// <summary>
    /// Unlike SetStringData there is no empty check. It starts from Default, so any stat the given
    /// items leave unset keeps the default part's value.
    /// </summary>
    public static PlaneBuilder CreateFromStringData(string data)
    {
        string[] ids = data.Split('~');

        return PlaneBuilder.Default()
            .SetBody(ids[0])
            .SetTail(ids[1])
            .SetEngine(ids[2])
            .SetEngineCover(ids[3])
            .SetWings(ids[4]);
    }

    /// <summary>
    /// The int overload of UnityEngine.Random.Range excludes its upper bound, so each index falls
    /// within the array. Each part type must have at least one shop item.
    /// </summary>
    public static PlaneBuilder Random()
    {
        ShopItemDescription[] body = ShopItemsController.instance.GetItemsOfType(ShopItemDescription.PlanePartType.Body);
        ShopItemDescription[] tail = ShopItemsController.instance.GetItemsOfType(ShopItemDescription.PlanePartType.Tail);
        ShopItemDescription[] engine = ShopItemsController.instance.GetItemsOfType(ShopItemDescription.PlanePartType.Engine);
        ShopItemDescription[] engineCover = ShopItemsController.instance.GetItemsOfType(ShopItemDescription.PlanePartType.EngineCover);
        ShopItemDescription[] wings = ShopItemsController.instance.GetItemsOfType(ShopItemDescription.PlanePartType.Wings);

        return PlaneBuilder.Default()
				.SetBody(body[UnityEngine.Random.Range(0, body.Length)].titleId)
				.SetTail(tail[UnityEngine.Random.Range(0, tail.Length)].titleId)
				.SetEngine(engine[UnityEngine.Random.Range(0, engine.Length)].titleId)
				.SetEngineCover(engineCover[UnityEngine.Random.Range(0, engineCover.Length)].titleId)
				.SetWings(wings[UnityEngine.Random.Range(0, wings.Length)].titleId);
    }

	/// <summary>
	/// The only way to get a fresh builder from outside, because the constructor is private.
	/// </summary>
	public static PlaneBuilder Default()
	{
		return new PlaneBuilder ();
	}
}
