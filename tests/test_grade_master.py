"""Tests of the Grade Master page's jobs, through real requests and postbacks to the site that
start.sh serves, on its database, each test with its own rows."""
import datetime, html.parser, http.cookiejar, os, re, subprocess, urllib.parse, urllib.request
import pytest

SITE = "http://127.0.0.1:8080"
PAGE = SITE + "/MasterForms/frmGradeMaster.aspx"
SOCKET = os.environ.get("RUN_DIR", "/tmp/grademaster") + "/mysqld.sock"
# Ids of the rows of db/data.sql.
IS2062, IS1786, ASTM = "1", "2", "3"
CHEMICAL, MECHANICAL = "1", "2"
CARBON, MANGANESE, TENSILE, YIELD, ELONGATION = "1", "2", "4", "5", "6"


def sql(query):
    out = subprocess.run(["mariadb", "--socket=" + SOCKET, "-uroot", "-N", "-B", "gradeMaster", "-e", query],
                         capture_output=True, text=True, check=True).stdout
    return [tuple(line.split("\t")) for line in out.splitlines()]


class Form(html.parser.HTMLParser):
    """The values a browser would post from the page's form."""
    def __init__(self, page):
        super().__init__()
        self.values, self.select = {}, None
        self.feed(page)

    def handle_starttag(self, tag, attrs):
        a = dict(attrs)
        if tag == "input" and a.get("type") in ("hidden", "text") or a.get("checked"):
            self.values[a["name"]] = a.get("value", "on")
        elif tag == "select":
            self.select = a["name"]
        elif tag == "option" and (a.get("selected") or self.select not in self.values):
            self.values[self.select] = a["value"]


class Browser:
    def __init__(self, user="7"):
        self.open = urllib.request.build_opener(
            urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar())).open
        if user is None:
            return
        login = self.open(SITE + "/frmLogin.aspx").read().decode()
        self.submit(SITE + "/frmLogin.aspx", login, {"txtUserId": user, "txtUserRole": "QC", "btnLogin": "Sign in"})

    def submit(self, url, page, changes):
        values = Form(page).values
        values.update(changes)
        response = self.open(url, urllib.parse.urlencode({k: v for k, v in values.items() if v is not None}).encode())
        self.url, self.page = response.geturl(), response.read().decode()
        return self.page

    def post(self, target="", **changes):
        """A postback from the control named target, with the form's fields changed."""
        return self.submit(PAGE, self.page, dict(changes, __EVENTTARGET=target))

    def click(self, button, **changes):
        return self.post(**dict(changes, **{button: "x"}))

    def link(self, text):
        """The postback target of the link that shows text."""
        return re.search(r"__doPostBack\(&#39;([^&]*)&#39;,&#39;&#39;\)\">" + re.escape(text) + "<", self.page).group(1)

    def rows(self, grid):
        table = re.search(r'<table[^>]*id="%s".*?</table>' % grid, self.page, re.S)
        cells = [re.findall(r"<td[^>]*>(.*?)</td>", row, re.S) for row in re.findall(r"<tr>(.*?)</tr>", table.group(0), re.S)] if table else []
        return [[re.sub(r"<[^>]+>|\s+", " ", c).strip() for c in row] for row in cells if row]

    def alert(self):
        found = re.search(r"alert\('([^']*)'\)", self.page)
        return found and found.group(1).strip()

    def field(self, name):
        return Form(self.page).values.get(name)


def grade(code, spec=IS2062, test_type=TENSILE, description="desc"):
    sql(f"INSERT INTO tbGradeMaster (SpecID, TestTypeID, GradeCode, GradeDescription) VALUES ({spec}, {test_type}, '{code}', '{description}')")
    return sql("SELECT MAX(GradeID) FROM tbGradeMaster")[0][0]


def grades():
    return sql("SELECT GradeCode, SpecID, TestTypeID, GradeDescription FROM tbGradeMaster ORDER BY GradeID")


def audits():
    return sql("SELECT UserId, AuditDate, ActionCategory, RecordId, Operation, ActionComment, Status FROM tbAuditTrail ORDER BY AuditID")


@pytest.fixture(autouse=True)
def empty_tables():
    sql("DELETE FROM tbGradeParameter; DELETE FROM tbGradeMaster; DELETE FROM tbAuditTrail")


def gives_connections_back(action):
    """Whether repeating action leaves the site with no more connections to the database: one
    that a job does not give back to the pool makes the next job open another."""
    count = lambda: sql("SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE USER = 'grademaster'")
    action()
    opened = count()
    for _ in range(3):
        action()
    return count() == opened


def assert_audited(category, record_id, operation, comment):
    now = datetime.datetime.now().strftime("%m/%d/%y %H")
    (user, date, *rest), = audits()
    assert (user, date[:11], rest) == ("7", now, [category, record_id, operation, comment, "Received"])


def test_sign_in_gate_and_first_request_fills_the_lists():
    assert Browser(user=None).open(PAGE).geturl() == SITE + "/frmLogin.aspx"
    grade("E250")
    browser = Browser()
    assert browser.url == PAGE
    assert browser.rows("gdvGrades") == [["", "E250", "desc", "IS 2062", "Mechanical", "Tensile Strength"]]
    for ddl in ("ddlSpecification", "ddladdSpec", "ddleditspec"):
        assert re.findall(r'<option value="(\w+)"', re.search(f'name="{ddl}".*?</select>', browser.page, re.S).group(0)) == ["Select", ASTM, IS1786, IS2062]
    assert browser.page.count(">Elongation<") == 3  # both type lists and the type grid


def test_list_with_no_grades_shows_the_message():
    browser = Browser()
    assert 'id="lblMsg"' in browser.page and 'id="gdvGrades"' not in browser.page


def test_sort_toggles_the_direction():
    for code in ("B", "C", "A"):
        grade(code, description=code)
    browser = Browser()
    browser.post("gdvGrades", __EVENTARGUMENT="Sort$GradeCode")
    assert [row[1] for row in browser.rows("gdvGrades")] == ["C", "B", "A"]
    browser.post("gdvGrades", __EVENTARGUMENT="Sort$GradeCode")
    assert [row[1] for row in browser.rows("gdvGrades")] == ["A", "B", "C"]


def test_paging_keeps_the_filter_and_the_sort():
    grade("X", IS1786)
    for n in range(12):
        grade(f"G{n:02}")
    browser = Browser()
    assert len(browser.rows("gdvGrades")) == 11  # ten grades and the pager
    browser.click("btnSearch", ddlSpecification=IS2062)
    browser.post("gdvGrades", __EVENTARGUMENT="Page$2")
    assert [row[1] for row in browser.rows("gdvGrades")][:-1] == ["G10", "G11"]
    for _ in range(2):  # the search has read the direction too, so the second sort goes down
        browser.post("gdvGrades", __EVENTARGUMENT="Sort$GradeCode")
    assert [row[1] for row in browser.rows("gdvGrades")][:-1] == ["G01", "G00"]
    browser.post("gdvGrades", __EVENTARGUMENT="Page$1")
    assert [row[1] for row in browser.rows("gdvGrades")][:-1] == [f"G{n:02}" for n in range(11, 1, -1)]


def test_filter_by_specification():
    grade("E250", IS2062)
    grade("Fe500", IS1786)
    browser = Browser()
    browser.click("btnSearch", ddlSpecification=IS1786)
    assert [row[1] for row in browser.rows("gdvGrades")] == ["Fe500"]
    browser.click("btnSearch", ddlSpecification=ASTM)
    assert 'id="gdvGrades"' not in browser.page and 'id="lblMsg"' in browser.page


def test_add_grade():
    browser = Browser()
    assert gives_connections_back(lambda: [browser.post("ddladdtestCategory", ddladdtestCategory=c) for c in (MECHANICAL, CHEMICAL)])
    assert re.findall(r'>(\w+)</option>', re.search('name="ddladdtesttype".*?</select>', browser.page, re.S).group(0)) == ["Select", "Carbon", "Manganese", "Sulphur"]
    browser.click("btnSaveGrade", ddladdSpec=IS2062, ddladdtesttype=CARBON, txtGradeCode="E250", txtGradeDesc="Structural")
    assert browser.alert() == "Record Saved Successfully."
    assert grades() == [("E250", IS2062, CARBON, "Structural")]
    assert_audited("0", sql("SELECT GradeID FROM tbGradeMaster")[0][0], "Insert tbGradeMaster", "0")
    assert [row[1] for row in browser.rows("gdvGrades")] == ["E250"]


def test_add_grade_that_exists_or_with_a_list_left_at_select_saves_nothing():
    grade("E250", IS2062, CARBON)
    browser = Browser()
    assert gives_connections_back(lambda: browser.click("btnSaveGrade", ddladdSpec=IS2062, ddladdtesttype=CARBON, txtGradeCode="E250"))
    assert browser.alert() == "TestType Already Exist!"
    browser.click("btnSaveGrade", ddladdSpec=IS2062, ddladdtesttype=CARBON, txtGradeCode="E" * 51, txtGradeDesc="Structural")
    assert browser.alert() == "Record Not Saved." and (browser.field("txtGradeCode"), browser.field("txtGradeDesc")) == ("E" * 51, "Structural")
    browser.click("btnSaveGrade", ddladdSpec="Select", ddladdtesttype=CARBON, txtGradeCode="E350")
    browser.click("btnSaveGrade", ddladdSpec=IS2062, ddladdtesttype="Select", txtGradeCode="E350")
    assert len(grades()) == 1 and audits() == []


def view(browser, code):
    browser.post(browser.link(code))
    assert "document.getElementById('pnlUGrade').style.display='block';" in browser.page


def test_view_fills_the_update_form_and_the_test_type_picker():
    grade("E250", IS1786, YIELD, "Structural")
    browser = Browser()
    assert gives_connections_back(lambda: view(browser, "E250"))
    assert [browser.field(f) for f in ("ddleditspec", "ddledittestcategory", "ddledittesttype", "txtUpdateGradeCode", "txtUpdateGradeDesc", "txteditGrade", "txteditGradeDescription")] == \
        [IS1786, MECHANICAL, YIELD, "E250", "Structural", "E250", "Structural"]
    assert browser.rows("gridGradeCategory") == [["", "Mechanical"]]


def test_update_grade():
    grade_id = grade("E250", IS2062, TENSILE)
    browser = Browser()
    view(browser, "E250")
    assert gives_connections_back(lambda: [browser.post("ddledittestcategory", ddledittestcategory=c) for c in (MECHANICAL, CHEMICAL)])
    browser.click("btnUpdateGrade", ddledittesttype=MANGANESE, txtUpdateGradeDesc="Changed")
    assert browser.alert() == "Record Updated Successfully."
    assert grades() == [("E250", IS2062, MANGANESE, "Changed")]
    assert_audited("1", grade_id, "Update tbGradeMaster", "1")


def test_update_that_duplicates_another_grade_is_refused():
    grade("E250", IS2062, TENSILE)
    grade("E250", IS2062, YIELD)
    browser = Browser()
    view(browser, "E250")
    assert gives_connections_back(lambda: browser.click("btnUpdateGrade", ddledittesttype=YIELD, txtUpdateGradeCode="E250"))
    assert browser.alert() == "TestType Already Exist!"
    browser.click("btnUpdateGrade", ddledittesttype=YIELD, txtUpdateGradeCode="E" * 51, txtUpdateGradeDesc="Changed")
    assert browser.alert() == "Record Not Updated." and (browser.field("txtUpdateGradeCode"), browser.field("txtUpdateGradeDesc")) == ("E" * 51, "Changed")
    assert [g[2] for g in grades()] == [TENSILE, YIELD] and audits() == []


def test_delete_grades_and_name_the_ones_in_use():
    deleted = grade("E250")
    in_use = grade("E350")
    grade("E450")
    sql(f"INSERT INTO tbGradeParameter (GradeID, ParameterNm) VALUES ({in_use}, 'Carbon max')")
    browser = Browser()
    browser.click("btnDeleteGrade", **{"gdvGrades$ctl02$Chk": "on", "gdvGrades$ctl03$Chk": "on"})
    assert browser.alert() == "Cannot Delete E350 Because It is in used"
    assert [g[0] for g in grades()] == ["E350", "E450"]
    assert_audited("2", deleted, "Delete tbGradeMaster", "2")
    browser.click("btnDeleteGrade", **{"gdvGrades$ctl03$Chk": "on"})
    assert browser.alert() == "Record Deleted Successfully."


def pick(browser):
    """Views E250 and picks Elongation and then Carbon of its two categories."""
    view(browser, "E250")
    for category, test_type in (("Mechanical", "Elongation"), ("Chemical", "Carbon")):
        browser.post(browser.link(category))
        box = re.search(r'name="(gridGradeTesstType\$\w+\$chkbox)"[^>]*>(?:(?!</tr>).)*>%s<' % test_type, browser.page, re.S).group(1)
        browser.post(box, **{box: "on"})


def test_pick_test_types_and_untick_a_category():
    grade("E250", IS2062, TENSILE)
    grade("E250", IS2062, MANGANESE)
    browser = Browser()
    pick(browser)
    assert browser.rows("gridSelectedTestTypes") == [["Mechanical", "Elongation"], ["Chemical", "Carbon"]]
    assert gives_connections_back(lambda: browser.post(browser.link("Chemical")))
    category_box = re.search(r'name="(gridGradeCategory\$\w+\$chksetdefault)"[^>]*>(?:(?!</tr>).)*>Mechanical<', browser.page, re.S).group(1)
    browser.post(category_box, **{category_box: None})
    assert browser.rows("gridSelectedTestTypes") == [["Chemical", "Carbon"]]


def test_save_the_picked_test_types_under_the_viewed_grade():
    grade("E250", IS1786, TENSILE, "Rebar")
    grade("E250", IS1786, MANGANESE, "Rebar")
    browser = Browser()
    pick(browser)
    browser.click("btn_updateGrade")
    assert browser.alert() == "Record Saved Successfully."
    assert gives_connections_back(lambda: browser.click("btn_updateGrade"))
    assert browser.alert() == "Grade Already Exist!"
    assert grades()[2:] == [("E250", IS1786, ELONGATION, "Rebar"), ("E250", IS1786, CARBON, "Rebar")]
    assert [a[2:] for a in audits()] == [("0", grades_id, "Insert tbGradeMaster", "0", "Received")
                                         for (grades_id,) in sql("SELECT GradeID FROM tbGradeMaster ORDER BY GradeID")[2:]]
    assert {a[1][:11] for a in audits()} == {datetime.datetime.now().strftime("%m/%d/%y %H")}


def test_add_grade_parameters_goes_to_their_page():
    grade("E250")
    browser = Browser()
    view(browser, "E250")
    with pytest.raises(urllib.error.HTTPError) as redirected:
        browser.click("btn_AddGradePara")
    assert redirected.value.url == SITE + "/MasterForms/frmRVDetails.aspx"
