namespace Elsalix.PowerView.Instrument
{
	/***************************************************************
	 * Description for MEM_PQ record entries
	 * Different data order in different FW releases?
	 * 
	 * FW9,10,11 ??? 
	 * size rec. header (0x13); // RecEntry rec_entry
	 * size rec. special log (32); // RecSpec rec_spec
	 * size start of recording (102); // RecStart rec_start
	 * size end of recording (14); // RecEnd rec_end
	 * size start of power incident (10); //RecVEvent
	 * size start of ip recording(11); // RecIpBeg rec_ipstart
	 * size start of ip recording Advanced (10); // RecIpBegExt rec_ipstart_ext
	 * size start of ip recording EN50160(14); // RecIpBegEN50160 rec_ipstart_en50160
	 * size begin ip interval (3); // RecIpBeg rec_ipend
	 * size begin ip interval Advanced(24); // RecIpIntExt rec_ipend_ext
	 * size begin ip interval EN50160(5); // RecIpIntEN50160 rec_ipend_en50160
	 * size instantaneous (52); // InstData inserted by instuments random
	 * Docu Subtypes.txt (2013-02-08) Ext instantaneous (28); // instdata_ext.inserted by instruments random
	 * size waveform (12); // RecWfBeg rec_wfstart
	* size record power logger enable(14); // rec_powlog_en
	 * 
	 * FW9,10,11 ???
	 ***************************************************************/

    internal abstract class BaseStructs
    {
        public abstract NativeData GetRecEntry();

        public abstract NativeData GetRecSpec();

        public abstract NativeData GetRecStart();

        public abstract NativeData GetRecEnd();

        public abstract NativeData GetRecVEvent();

        public abstract NativeData GetIpStart();

        public abstract NativeData GetIpStartExt();

        public abstract NativeData GetIpStartEN50160();

        public abstract NativeData GetIpRec();

        public abstract NativeData GetIpRecExt();

        public abstract NativeData GetIpRecEN50160();

        public abstract NativeData GetInstData();

        public abstract NativeData GetInstDataExt();

        public abstract NativeData GetWfStart();

        public abstract NativeData GetPowLogEn();

        /// <summary>
        /// Length of one entry in the single record list.
        /// </summary>
        public abstract ushort GetSingleRecordListItemLength();

        public abstract INativeData GetCircularEN50160IpMiddleRecEnd();

        public abstract INativeData GetCircularIpMiddleRecEnd();
    }
}
