/*
 * Maps a property whose value is itself an object parsed by a nested ParserRule, so one slot of
 * the outer text carries a whole sub-record.
 */
using Elsalix.PowerView.Common;

namespace Elsalix.PowerView.RemoteConfiguration.Parser
{
	public partial class MapFieldInfo
	{
	    public class SubRuleMap<T> : MapFieldInfo
	        where T : new()
	    {
	        private readonly MapFieldInfo _info;
	        private readonly ParserRule<T> _rule;
	        
	        public SubRuleMap(MapFieldInfo info, ParserRule<T> rule)
	            : base(info._prop)
	        {
	            _info = info;
	            _rule = rule;
	        }

	        public override string GetProperty(object obj)
	        {
	            return _rule.Serialize((T)GetAccessor(obj.GetType()).Get(obj));
	        }

	        /// <summary>
	        /// Reuses the current value as the parse target, so a reference-type sub-object is
	        /// filled in place. When the property cannot be written, that in-place fill is the only
	        /// update.
	        /// </summary>
	        public override void SetProperty(object obj, string value)
	        {
	            IPropertyAccessor accessor = GetAccessor(obj.GetType());

	            T dest = (T)accessor.Get(obj);
	            T parsed = _rule.Deserialize(value, dest);

	            if (accessor is PropertyAccessor &&
	                !((PropertyAccessor)accessor).CanWrite)
	            {
	                return;
	            }

	            accessor.Set(obj, parsed);
	        }
	    }
	}
}
