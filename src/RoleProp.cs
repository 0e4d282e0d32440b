/// <summary>
/// Plain data holder for one role: an id, a name, a price with a price-type code, an item id, a
/// rate and an unlocked flag. Each value sits in a private field behind a get/set property with no
/// checks or side effects.
/// </summary>
public class RoleProp  {
	
	private int id;
	
	public int Rate
	{
		get
		{
			return rate;
		}
		set
		{
			rate = value;
		}
	}
	
	public bool IsUnlocked
	{
		get
		{
			return isUnlocked;
		}
		set
		{
			isUnlocked = value;
		}
	}

	public int Id
	{
		get {
			return this.id;
		}
		set {
			id = value;
		}
	}
	
	private string name;
	
	public string Name
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}
	
	private float price;
	
	public float Price
	{
		get
		{
			return price;
		}
		set
		{
			price = value;
		}
	}
	
	
	private int priceType;
	
	public int PriceType
	{
		get
		{
			return priceType;
		}
		set
		{
			priceType = value;
		}
	}
	
	
	private string itemId;
	
	public string ItemId
	{
		
		get
		{
			return itemId;
		}
		set
		{
			itemId = value;
			
		}
	}
	
	//已解锁
	private bool isUnlocked;

	private int rate;
}
