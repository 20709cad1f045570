/*
 * Turns System.Data.DataRow rows into object-model instances, one DAO class per entity. The
 * Person-family DAOs derive from BaseDAO: each creates its object, calls BeginBinding with the
 * caller's ResultState, copies every column through a DbConverter method keyed by the entity's
 * Names constants, then calls EndBinding. The phone-number and category-style DAOs derive from
 * ContactElectronicGenericDAO or FolderCategoryGenericDAO instead. They supply a default filter on
 * an IType column and leave the column copying to a shared helper of their base. In every
 * GetObject a null row skips mapping and returns whatever the base class's GetObject yields for
 * null.
 */
namespace Obdalin.CYTELIO.DAL {
	/// <summary>
	/// Maps a row into a Person, covering identity, audit, identification, passport,
	/// place-of-birth, category and account columns.
	/// </summary>
	public class PersonDAO : BaseDAO<Obdalin.CYTELIO.OM.Person> {
		/// <summary>
		/// The result is built entirely from the row passed in; no other DAO is consulted, so the
		/// reference columns stay as bare Guid values rather than loaded objects.
		/// </summary>
		protected override Obdalin.CYTELIO.OM.Person GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			// With no row there is nothing to read, so the base class decides the null result
			// using the same state.
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.Person _instance = new Obdalin.CYTELIO.OM.Person();
			// Every property assignment must sit between BeginBinding and EndBinding; a new column
			// has to be added inside this bracket, not after EndBinding.
			_instance.BeginBinding(_state);
			// Each column is looked up by a Person.Names constant, so a column rename only needs
			// the constant changed. The DbConverter method has to match the property's type, for
			// example ToGuid here and ToInt32 for Version.
			_instance.Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.Id]);
			_instance.Version = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.Person.Names.Version]);
			// Modified and Created go through the nullable converter, so a database null arrives
			// as a null DateTime? rather than a default date.
			_instance.Modified = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.Person.Names.Modified]);
			_instance.ModifiedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.ModifiedBy]);
			_instance.Created = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.Person.Names.Created]);
			_instance.CreatedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.CreatedBy]);
			_instance.Code = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.Code]);
			// Third_Id and the other columns ending in _Id are read as plain Guids; this method
			// does not resolve them to related objects.
			_instance.Third_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.Third_Id]);
			_instance.Nickname = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.Nickname]);
			_instance.Gender_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.Gender_Id]);
			_instance.DOB = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.Person.Names.DOB]);
			_instance.POBCountry_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.POBCountry_Id]);
			_instance.Nationality_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.Nationality_Id]);
			_instance.Ethenicity_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.Ethenicity_Id]);
			_instance.Religion_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.Religion_Id]);
			// Identification and passport numbers are strings; their issue and expiry dates below
			// are nullable, so a person may have a number without recorded dates.
			_instance.IdentificationNumber = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.IdentificationNumber]);
			_instance.IdIssuedDate = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.Person.Names.IdIssuedDate]);
			_instance.IdentificationExpiredDate = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.Person.Names.IdentificationExpiredDate]);
			_instance.PassportNumber = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.PassportNumber]);
			_instance.PassportIssuedDate = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.Person.Names.PassportIssuedDate]);
			_instance.PassportExpiredDate = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.Person.Names.PassportExpiredDate]);
			_instance.Memo = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.Memo]);
			// MemoType is read as a 16-bit integer, narrower than Version's Int32; changing the
			// column's width means changing this converter as well.
			_instance.MemoType = DbConverter.ToInt16(_row[Obdalin.CYTELIO.OM.Person.Names.MemoType]);
			_instance.IdentificationPlaceCountry_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.IdentificationPlaceCountry_Id]);
			_instance.IdentificationPlaceZip = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.IdentificationPlaceZip]);
			_instance.IdentificationPlaceTown = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.IdentificationPlaceTown]);
			_instance.PassportIssuedPlaceCountry_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.PassportIssuedPlaceCountry_Id]);
			_instance.PassportIssuedPlaceZip = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.PassportIssuedPlaceZip]);
			_instance.PassportIssuedPlaceTown = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.PassportIssuedPlaceTown]);
			_instance.POBZip = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.POBZip]);
			_instance.POBTown = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.POBTown]);
			// IsHidden and IsLock are converted with ToBool into plain, non-nullable flags.
			_instance.IsHidden = DbConverter.ToBool(_row[Obdalin.CYTELIO.OM.Person.Names.IsHidden]);
			_instance.IsLock = DbConverter.ToBool(_row[Obdalin.CYTELIO.OM.Person.Names.IsLock]);
			_instance.Category_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.Category_Id]);
			_instance.TaxCode = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.Person.Names.TaxCode]);
			_instance.GLAccount_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.Person.Names.GLAccount_Id]);
			// EndBinding closes the bracket opened by BeginBinding once the last column has been
			// assigned.
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps a row into a PersonDaysOffAllowance that links a person to an allowance over an
	/// optional validity window.
	/// </summary>
	public class PersonDaysOffAllowanceDAO : BaseDAO<Obdalin.CYTELIO.OM.PersonDaysOffAllowance> {
		protected override Obdalin.CYTELIO.OM.PersonDaysOffAllowance GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				// A null row is handed to BaseDAO unchanged, together with the state, exactly as
				// in the other DAOs.
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.PersonDaysOffAllowance _instance = new Obdalin.CYTELIO.OM.PersonDaysOffAllowance();
			_instance.BeginBinding(_state);
			// The six audit columns (Id through CreatedBy) are read the same way in every BaseDAO
			// subclass here.
			_instance.Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.Id]);
			_instance.Version = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.Version]);
			_instance.Modified = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.Modified]);
			_instance.ModifiedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.ModifiedBy]);
			_instance.Created = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.Created]);
			_instance.CreatedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.CreatedBy]);
			// Person_Id and Allowance_Id are the two Guid links that this row connects.
			_instance.Person_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.Person_Id]);
			_instance.Allowance_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.Allowance_Id]);
			// ValidFrom and ValidTo are both nullable, so an open-ended start or end survives as
			// null.
			_instance.ValidFrom = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.ValidFrom]);
			_instance.ValidTo = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.ValidTo]);
			// IsValid and IsClose are separate flags; both are read as plain bools.
			_instance.IsValid = DbConverter.ToBool(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.IsValid]);
			_instance.IsClose = DbConverter.ToBool(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.IsClose]);
			// Index is a non-nullable Int32.
			_instance.Index = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonDaysOffAllowance.Names.Index]);
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps a row into a PersonEducationHistory linking a person to a major, a certification and a
	/// place of certification over an optional From–To period.
	/// </summary>
	public class PersonEducationHistoryDAO : BaseDAO<Obdalin.CYTELIO.OM.PersonEducationHistory> {
		protected override Obdalin.CYTELIO.OM.PersonEducationHistory GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.PersonEducationHistory _instance = new Obdalin.CYTELIO.OM.PersonEducationHistory();
			_instance.BeginBinding(_state);
			// Same audit block as the other Person DAOs; Version is non-nullable while Modified
			// and Created may be null.
			_instance.Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Id]);
			_instance.Version = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Version]);
			_instance.Modified = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Modified]);
			_instance.ModifiedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.ModifiedBy]);
			_instance.Created = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Created]);
			_instance.CreatedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.CreatedBy]);
			_instance.Person_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Person_Id]);
			_instance.Major_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Major_Id]);
			_instance.Certification_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Certification_Id]);
			_instance.PlacesCertification_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.PlacesCertification_Id]);
			// From and To both use the nullable converter, so either end of the period may be
			// missing.
			_instance.From = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.From]);
			_instance.To = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.To]);
			_instance.Description = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Description]);
			_instance.Memo = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.Memo]);
			// MemoType is Int16 here as well, matching Person and PersonWorkingHistory.
			_instance.MemoType = DbConverter.ToInt16(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.MemoType]);
			// LineOrder uses ToInt32Nullable, so a row without an order value yields null instead
			// of zero.
			_instance.LineOrder = DbConverter.ToInt32Nullable(_row[Obdalin.CYTELIO.OM.PersonEducationHistory.Names.LineOrder]);
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps a row into a PersonSchedule. Its field set mirrors PersonDaysOffAllowanceDAO, with
	/// Schedule_Id in place of Allowance_Id.
	/// </summary>
	public class PersonScheduleDAO : BaseDAO<Obdalin.CYTELIO.OM.PersonSchedule> {
		protected override Obdalin.CYTELIO.OM.PersonSchedule GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.PersonSchedule _instance = new Obdalin.CYTELIO.OM.PersonSchedule();
			_instance.BeginBinding(_state);
			// Audit columns first, then the person/schedule link, the validity window and the
			// flags, all between the binding calls.
			_instance.Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.Id]);
			_instance.Version = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.Version]);
			_instance.Modified = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.Modified]);
			_instance.ModifiedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.ModifiedBy]);
			_instance.Created = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.Created]);
			_instance.CreatedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.CreatedBy]);
			_instance.Person_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.Person_Id]);
			_instance.Schedule_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.Schedule_Id]);
			// The validity dates are nullable, while IsValid, IsClose and Index below are
			// non-nullable values.
			_instance.ValidFrom = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.ValidFrom]);
			_instance.ValidTo = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.ValidTo]);
			_instance.IsValid = DbConverter.ToBool(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.IsValid]);
			_instance.IsClose = DbConverter.ToBool(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.IsClose]);
			_instance.Index = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonSchedule.Names.Index]);
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps a row into a PersonTrackingDetail belonging to a PersonTrackingHeader through
	/// PersonTrackingHeader_Id.
	/// </summary>
	public class PersonTrackingDetailDAO : BaseDAO<Obdalin.CYTELIO.OM.PersonTrackingDetail> {
		protected override Obdalin.CYTELIO.OM.PersonTrackingDetail GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.PersonTrackingDetail _instance = new Obdalin.CYTELIO.OM.PersonTrackingDetail();
			_instance.BeginBinding(_state);
			_instance.Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.Id]);
			_instance.Version = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.Version]);
			_instance.Modified = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.Modified]);
			_instance.ModifiedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.ModifiedBy]);
			_instance.Created = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.Created]);
			_instance.CreatedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.CreatedBy]);
			// The parent header is referenced only by its Guid; Index is a non-nullable Int32.
			_instance.PersonTrackingHeader_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.PersonTrackingHeader_Id]);
			_instance.Index = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.Index]);
			// FromTime and ToTime use the non-nullable ToDateTime, unlike the nullable audit dates
			// above, so these columns are read as required values.
			_instance.FromTime = DbConverter.ToDateTime(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.FromTime]);
			_instance.ToTime = DbConverter.ToDateTime(_row[Obdalin.CYTELIO.OM.PersonTrackingDetail.Names.ToTime]);
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps a row into a PersonTrackingHeader that carries a person, a type, a date, totals and the
	/// three Cal-prefixed decimal amounts.
	/// </summary>
	public class PersonTrackingHeaderDAO : BaseDAO<Obdalin.CYTELIO.OM.PersonTrackingHeader> {
		protected override Obdalin.CYTELIO.OM.PersonTrackingHeader GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.PersonTrackingHeader _instance = new Obdalin.CYTELIO.OM.PersonTrackingHeader();
			_instance.BeginBinding(_state);
			// Audit columns are read exactly as in the other BaseDAO subclasses.
			_instance.Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.Id]);
			_instance.Version = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.Version]);
			_instance.Modified = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.Modified]);
			_instance.ModifiedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.ModifiedBy]);
			_instance.Created = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.Created]);
			_instance.CreatedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.CreatedBy]);
			_instance.Person_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.Person_Id]);
			// Type is a required Int32, while SubType uses the nullable converter and may come
			// back null.
			_instance.Type = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.Type]);
			_instance.SubType = DbConverter.ToInt32Nullable(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.SubType]);
			// Date is read with the non-nullable ToDateTime.
			_instance.Date = DbConverter.ToDateTime(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.Date]);
			// TotalDay and ToralHour are Int32, but TotalMinute uses ToInt64; each property type
			// has to match its converter.
			_instance.TotalDay = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.TotalDay]);
			_instance.ToralHour = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.ToralHour]);
			_instance.TotalMinute = DbConverter.ToInt64(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.TotalMinute]);
			// IsClose is a bool, and IsApproved goes through ToInt64, so the property holds a
			// 64-bit number.
			_instance.IsClose = DbConverter.ToBool(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.IsClose]);
			_instance.IsApproved = DbConverter.ToInt64(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.IsApproved]);
			// CalTotalDetail, CalTotalPeriod and CalTotalStartEnd are each read with ToDecimal as
			// non-nullable decimals.
			_instance.CalTotalDetail = DbConverter.ToDecimal(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.CalTotalDetail]);
			_instance.CalTotalPeriod = DbConverter.ToDecimal(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.CalTotalPeriod]);
			_instance.CalTotalStartEnd = DbConverter.ToDecimal(_row[Obdalin.CYTELIO.OM.PersonTrackingHeader.Names.CalTotalStartEnd]);
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps a row into a PersonWorkingHistory: a person's title, position, department, work
	/// address, contact and profession over an optional period.
	/// </summary>
	public class PersonWorkingHistoryDAO : BaseDAO<Obdalin.CYTELIO.OM.PersonWorkingHistory> {
		protected override Obdalin.CYTELIO.OM.PersonWorkingHistory GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.PersonWorkingHistory _instance = new Obdalin.CYTELIO.OM.PersonWorkingHistory();
			_instance.BeginBinding(_state);
			// Same audit block as the other BaseDAO subclasses.
			_instance.Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Id]);
			_instance.Version = DbConverter.ToInt32(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Version]);
			_instance.Modified = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Modified]);
			_instance.ModifiedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.ModifiedBy]);
			_instance.Created = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Created]);
			_instance.CreatedBy = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.CreatedBy]);
			_instance.Person_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Person_Id]);
			_instance.Title = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Title]);
			// Position_Id, Department_Id and WorkedAddress_Id are Guid references and are not
			// loaded here.
			_instance.Position_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Position_Id]);
			_instance.Department_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Department_Id]);
			_instance.WorkedAddress_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.WorkedAddress_Id]);
			// From and To are nullable, so an ongoing entry can have no To date.
			_instance.From = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.From]);
			_instance.To = DbConverter.ToDateTimeNullable(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.To]);
			_instance.Description = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Description]);
			_instance.Memo = DbConverter.ToString(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Memo]);
			_instance.MemoType = DbConverter.ToInt16(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.MemoType]);
			// WorkedContact_Id, LineOrder and Profession_Id come after the memo columns. Their
			// order here does not matter, as long as all of them stay before EndBinding.
			_instance.WorkedContact_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.WorkedContact_Id]);
			_instance.LineOrder = DbConverter.ToInt32Nullable(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.LineOrder]);
			_instance.Profession_Id = DbConverter.ToGuid(_row[Obdalin.CYTELIO.OM.PersonWorkingHistory.Names.Profession_Id]);
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps rows of the ContactElectronic shape into PhoneNumber instances, limited by default to
	/// rows whose IType is "P".
	/// </summary>
	public class PhoneNumberDAO : ContactElectronicGenericDAO<Obdalin.CYTELIO.OM.PhoneNumber> {
		/// <summary>
		/// Builds a fresh one-element list on each call, so a caller that adds conditions to the
		/// returned list does not change later defaults.
		/// </summary>
		protected override System.Collections.Generic.IList<Condition> GetDefaultFilter() {
			// The comparison is against ContactElectronic.Names.IType; the "P" used by PriorityDAO
			// below is compared against a different constant, FolderCategory.Names.IType.
			return new System.Collections.Generic.List<Condition>() { Condition.Eq(Obdalin.CYTELIO.OM.ContactElectronic.Names.IType, "P") };
		}
		/// <summary>
		/// Forwards to GetObject, so a caller using GetInstance gets the same mapping, null-row
		/// path included.
		/// </summary>
		internal override Obdalin.CYTELIO.OM.PhoneNumber GetInstance(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
		/// <summary>
		/// Unlike the BaseDAO subclasses, this method does not assign any column itself;
		/// GetContactElectronic fills the instance.
		/// </summary>
		protected override Obdalin.CYTELIO.OM.PhoneNumber GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			// The state goes into the PhoneNumber constructor, and no BeginBinding call appears
			// here, yet EndBinding is still called below after the helper finishes.
			Obdalin.CYTELIO.OM.PhoneNumber _instance = new Obdalin.CYTELIO.OM.PhoneNumber(_state);
			this.GetContactElectronic<Obdalin.CYTELIO.OM.PhoneNumber>(_row, _instance);
			_instance.EndBinding();
			return _instance;
		}
	}
	/// <summary>
	/// Maps FolderCategory-shaped rows into Position instances, with a default filter of IType
	/// equal to "O".
	/// </summary>
	public class PositionDAO : FolderCategoryGenericDAO<Obdalin.CYTELIO.OM.Position> {
		protected override System.Collections.Generic.IList<Condition> GetDefaultFilter() {
			// A new list on each call; only the literal "O" differs from the sibling category
			// DAOs.
			return new System.Collections.Generic.List<Condition>() { Condition.Eq(Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "O") };
		}
		/// <summary>
		/// GetInstance, GetObject and GetPosition all produce the same result for the same row and
		/// state.
		/// </summary>
		internal override Obdalin.CYTELIO.OM.Position GetInstance(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
		protected override Obdalin.CYTELIO.OM.Position GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			// The instance comes from the base's CreateInternalInstance with the state, then
			// GetFolderCategory copies the shared category columns into it.
			Obdalin.CYTELIO.OM.Position _instance = this.CreateInternalInstance(_state);
			this.GetFolderCategory<Obdalin.CYTELIO.OM.Position>(_row, _instance);
			// EndBinding runs after the helper has filled the instance, as in the other category
			// DAOs.
			_instance.EndBinding();
			return _instance;
		}
		/// <summary>
		/// GetPosition is an internal, type-named entry point that simply delegates to GetObject.
		/// </summary>
		internal Obdalin.CYTELIO.OM.Position GetPosition (System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
	}
	/// <summary>
	/// Maps FolderCategory-shaped rows into Priority instances, with a default filter of IType
	/// equal to "P".
	/// </summary>
	public class PriorityDAO : FolderCategoryGenericDAO<Obdalin.CYTELIO.OM.Priority> {
		protected override System.Collections.Generic.IList<Condition> GetDefaultFilter() {
			// The "P" here is tested against FolderCategory.Names.IType, so it does not overlap
			// with PhoneNumberDAO's filter on the ContactElectronic column.
			return new System.Collections.Generic.List<Condition>() { Condition.Eq(Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "P") };
		}
		internal override Obdalin.CYTELIO.OM.Priority GetInstance(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
		/// <summary>
		/// Same steps as PositionDAO: a null row goes to the base, otherwise the instance is
		/// created internally, filled by GetFolderCategory and then EndBinding is called.
		/// </summary>
		protected override Obdalin.CYTELIO.OM.Priority GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.Priority _instance = this.CreateInternalInstance(_state);
			this.GetFolderCategory<Obdalin.CYTELIO.OM.Priority>(_row, _instance);
			_instance.EndBinding();
			return _instance;
		}
		/// <summary>
		/// Type-named alias for GetObject, like GetPosition.
		/// </summary>
		internal Obdalin.CYTELIO.OM.Priority GetPriority (System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
	}
	/// <summary>
	/// Maps FolderCategory-shaped rows into Profession instances, with a default filter of IType
	/// equal to "8".
	/// </summary>
	public class ProfessionDAO : FolderCategoryGenericDAO<Obdalin.CYTELIO.OM.Profession> {
		protected override System.Collections.Generic.IList<Condition> GetDefaultFilter() {
			// The discriminator is compared as the string "8", not as a number.
			return new System.Collections.Generic.List<Condition>() { Condition.Eq(Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "8") };
		}
		internal override Obdalin.CYTELIO.OM.Profession GetInstance(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
		/// <summary>
		/// Same create–fill–EndBinding sequence as the other FolderCategoryGenericDAO subclasses.
		/// </summary>
		protected override Obdalin.CYTELIO.OM.Profession GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.Profession _instance = this.CreateInternalInstance(_state);
			this.GetFolderCategory<Obdalin.CYTELIO.OM.Profession>(_row, _instance);
			_instance.EndBinding();
			return _instance;
		}
		/// <summary>
		/// Type-named alias for GetObject.
		/// </summary>
		internal Obdalin.CYTELIO.OM.Profession GetProfession (System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
	}
	/// <summary>
	/// Maps FolderCategory-shaped rows into Rating instances, with a default filter of IType equal
	/// to "Z".
	/// </summary>
	public class RatingDAO : FolderCategoryGenericDAO<Obdalin.CYTELIO.OM.Rating> {
		protected override System.Collections.Generic.IList<Condition> GetDefaultFilter() {
			return new System.Collections.Generic.List<Condition>() { Condition.Eq(Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "Z") };
		}
		internal override Obdalin.CYTELIO.OM.Rating GetInstance(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
		/// <summary>
		/// Same create–fill–EndBinding sequence; only the entity type and the filter literal differ
		/// from PositionDAO.
		/// </summary>
		protected override Obdalin.CYTELIO.OM.Rating GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.Rating _instance = this.CreateInternalInstance(_state);
			this.GetFolderCategory<Obdalin.CYTELIO.OM.Rating>(_row, _instance);
			_instance.EndBinding();
			return _instance;
		}
		/// <summary>
		/// Type-named alias for GetObject.
		/// </summary>
		internal Obdalin.CYTELIO.OM.Rating GetRating (System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
	}
	/// <summary>
	/// Maps FolderCategory-shaped rows into Religion instances, with a default filter of IType
	/// equal to "R"; Person.Religion_Id holds a Guid reference of this kind.
	/// </summary>
	public class ReligionDAO : FolderCategoryGenericDAO<Obdalin.CYTELIO.OM.Religion> {
		protected override System.Collections.Generic.IList<Condition> GetDefaultFilter() {
			return new System.Collections.Generic.List<Condition>() { Condition.Eq(Obdalin.CYTELIO.OM.FolderCategory.Names.IType, "R") };
		}
		internal override Obdalin.CYTELIO.OM.Religion GetInstance(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
		/// <summary>
		/// Same create–fill–EndBinding sequence as the other category DAOs, with the null-row
		/// shortcut first.
		/// </summary>
		protected override Obdalin.CYTELIO.OM.Religion GetObject(System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state)  {
			if (_row == null) {
				return base.GetObject(null, _state);
			}
			Obdalin.CYTELIO.OM.Religion _instance = this.CreateInternalInstance(_state);
			this.GetFolderCategory<Obdalin.CYTELIO.OM.Religion>(_row, _instance);
			_instance.EndBinding();
			return _instance;
		}
		/// <summary>
		/// Type-named alias for GetObject, which gives the same result as GetInstance.
		/// </summary>
		internal Obdalin.CYTELIO.OM.Religion GetReligion (System.Data.DataRow _row, Obdalin.CYTELIO.OM.ResultState _state) {
			return GetObject(_row, _state);
		}
	}
}
